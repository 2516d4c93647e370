namespace GarriVel.GalraLix.Controller.Classes {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One global hotkey of a window. On Windows it is user32's RegisterHotKey: Windows sends WM_HOTKEY to the
    /// window when the key is pressed. Where there is no user32 (Mono on Linux) this class is its own plain
    /// stand-in: the key counts as registered until unregistered, and no key press ever arrives.
    /// </summary>
    public class HotKeysManager {
        // Ids 0x0000..0xBFFF belong to applications.
        private const int MAX_APPLICATION_ID = 0xC000;
        private static readonly bool hasUser32 = Environment.OSVersion.Platform == PlatformID.Win32NT;
        private readonly IntPtr window;
        private readonly int id;
        private bool registered;

        public HotKeysManager(IntPtr window, string name) {
            this.window = window;
            id = (name.GetHashCode() & int.MaxValue) % MAX_APPLICATION_ID;
        }

        public bool RegisterGlobalHotKey(int keyCode, int modifiers) {
            UnregisterGlobalHotKey();
            registered = keyCode != 0 && (!hasUser32 || RegisterHotKey(window, id, (uint)modifiers, (uint)keyCode));
            return registered;
        }

        public void UnregisterGlobalHotKey() {
            if (registered && hasUser32) {
                UnregisterHotKey(window, id);
            }
            registered = false;
        }

        [DllImport("user32", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
}
