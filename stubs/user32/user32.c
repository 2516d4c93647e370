/* Stand-in for the two user32 calls of the controller's global hotkey (RegisterHotKey, UnregisterHotKey),
 * for systems without user32. Keeps the registered (window, id) pairs: a pair registers once, unregistering
 * needs a registered pair; the results are those of user32 (nonzero on success). No key is ever pressed here,
 * so no WM_HOTKEY message is sent. */
#include <stddef.h>

#define SLOTS 64

static struct { void *window; int id; int used; } hotkeys[SLOTS];

static int find(void *window, int id)
{
    for (int i = 0; i < SLOTS; i++)
        if (hotkeys[i].used && hotkeys[i].window == window && hotkeys[i].id == id)
            return i;
    return -1;
}

int RegisterHotKey(void *window, int id, unsigned int modifiers, unsigned int key)
{
    if (key == 0 || find(window, id) >= 0)
        return 0;
    for (int i = 0; i < SLOTS; i++)
        if (!hotkeys[i].used)
        {
            hotkeys[i].window = window;
            hotkeys[i].id = id;
            hotkeys[i].used = 1;
            return 1;
        }
    return 0;
}

int UnregisterHotKey(void *window, int id)
{
    int i = find(window, id);
    if (i < 0)
        return 0;
    hotkeys[i].used = 0;
    return 1;
}
