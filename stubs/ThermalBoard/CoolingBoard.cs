// Stand-in for the Master IO board's cooling side (USB HID device, PID 0x513): five fan channels (channel 1
// is the pump, which runs at its own speed and takes no writes), four temperature sensors, the vents and the
// sensor the board controls by. It keeps what is written (fan mode and duty, vents, control sensor) in the
// file named by GARRIVEL_THERMAL_BOARD (else garrivel-thermal-board.txt in the temp folder), so every process
// sees one board, and answers readings from it: a fan turns at its duty's share of its top speed; a sensor
// reads its load temperature less 0.3 degrees per percent of the fans' mean duty.
using System;
using System.IO;
using System.Linq;

namespace ThermalBoard
{
    public static class CoolingBoard
    {
        public const int InstalledFans = 0x1F;
        public const int WritableFans = 0x1D;
        public const int InstalledSensors = 0x0F;

        private const int VENTS = 10;
        private const int CONTROL = 11;
        private static readonly int[] topRpm = { 2400, 3000, 3200, 1800, 1800 };
        private static readonly double[] loadTemperature = { 72, 80, 46, 44 };
        private static readonly object sync = new object();

        private static string stateFile
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("GARRIVEL_THERMAL_BOARD");
                return string.IsNullOrEmpty(file) ? Path.Combine(Path.GetTempPath(), "garrivel-thermal-board.txt") : file;
            }
        }

        /// <summary>
        /// True when the board answers (its state can be read).
        /// </summary>
        public static bool Open()
        {
            try
            {
                readState();
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static void WriteFan(int channel, bool manual, int duty)
        {
            if ((WritableFans & (1 << channel)) == 0)
                return;
            update(s =>
            {
                s[channel] = manual ? 1 : 0;
                s[5 + channel] = Math.Max(0, Math.Min(100, duty));
            });
        }

        public static bool ReadManual(int channel)
        {
            return readState()[channel] == 1;
        }

        public static int ReadDuty(int channel)
        {
            return readState()[5 + channel];
        }

        public static int ReadRpm(int channel)
        {
            return topRpm[channel] * ReadDuty(channel) / 100;
        }

        public static double ReadTemperature(int sensor)
        {
            int[] s = readState();
            double meanDuty = s.Skip(5).Take(5).Average();
            return Math.Round(loadTemperature[sensor] - 0.3 * meanDuty, 1);
        }

        public static void WriteVents(bool open)
        {
            update(s => s[VENTS] = open ? 1 : 0);
        }

        public static bool ReadVents()
        {
            return readState()[VENTS] == 1;
        }

        public static void WriteControlSensor(int code)
        {
            update(s => s[CONTROL] = code);
        }

        private static int[] readState()
        {
            lock (sync)
            {
                // At power-on every fan runs automatic at half duty, the pump at full; vents closed.
                if (!File.Exists(stateFile))
                    return new[] { 0, 0, 0, 0, 0, 50, 100, 50, 50, 50, 0, 0 };
                return File.ReadAllText(stateFile).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            }
        }

        private static void update(Action<int[]> change)
        {
            lock (sync)
            {
                int[] s = readState();
                change(s);
                string temporary = stateFile + "." + Guid.NewGuid().ToString("N") + ".tmp";
                File.WriteAllText(temporary, string.Join(" ", s));
                if (File.Exists(stateFile))
                    File.Replace(temporary, stateFile, null);
                else
                    File.Move(temporary, stateFile);
            }
        }
    }
}
