namespace GarriVel.GalraLix.Controller.Classes {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One global hotkey of a window (user32 RegisterHotKey): Windows sends WM_HOTKEY to the window when the key
    /// is pressed. Where there is no user32, the stand-in stubs/user32 (libuser32.so beside the binaries) answers.
    /// </summary>
    public class HotKeysManager {
        // Ids 0x0000..0xBFFF belong to applications.
        private const int MAX_APPLICATION_ID = 0xC000;
        private readonly IntPtr window;
        private readonly int id;
        private bool registered;

        public HotKeysManager(IntPtr window, string name) {
            this.window = window;
            id = (name.GetHashCode() & int.MaxValue) % MAX_APPLICATION_ID;
        }

        public bool RegisterGlobalHotKey(int keyCode, int modifiers) {
            UnregisterGlobalHotKey();
            registered = RegisterHotKey(window, id, (uint)modifiers, (uint)keyCode);
            return registered;
        }

        public void UnregisterGlobalHotKey() {
            if (registered) {
                UnregisterHotKey(window, id);
                registered = false;
            }
        }

        [DllImport("user32", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
}
