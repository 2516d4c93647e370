/* Stand-in for the lights hardware: the native GalraLixBiosSupportAPI32/64 library that the Andromeda
 * device (002) calls with DllImport. Keeps the last colour per LED bit and power state, and appends one
 * line per colour call to the file named by GALRALIX_LIGHTS_LOG when it is set. */
#include <stdio.h>
#include <stdlib.h>

#define LEDS 32
#define STATES 8
#define CURRENT STATES

static unsigned int colors[STATES + 1][LEDS];

static void keep(unsigned int leds, unsigned int color, int state)
{
    for (int bit = 0; bit < LEDS; bit++)
        if (leds & (1u << bit))
            colors[state][bit] = color;
}

static void log_line(const char *line)
{
    const char *path = getenv("GALRALIX_LIGHTS_LOG");
    FILE *file;
    if (path == NULL || *path == '\0' || (file = fopen(path, "a")) == NULL)
        return;
    fputs(line, file);
    fclose(file);
}

int Initialize(void)
{
    return 0;
}

int Release(void)
{
    return 0;
}

int SetLightColor(unsigned int leds, unsigned int color)
{
    char line[80];
    keep(leds, color, CURRENT);
    snprintf(line, sizeof line, "SetLightColor(0x%X, 0x%08X)\n", leds, color);
    log_line(line);
    return 0;
}

int SetLightColorDataForPState(unsigned int leds, unsigned int color, int state)
{
    char line[80];
    if (state < 0 || state >= STATES)
        return 1;
    keep(leds, color, state);
    snprintf(line, sizeof line, "SetLightColorDataForPState(0x%X, 0x%08X, %d)\n", leds, color, state);
    log_line(line);
    return 0;
}
