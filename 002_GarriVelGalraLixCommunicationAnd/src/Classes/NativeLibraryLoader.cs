using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GarriVel.GalraLix.Communication.Andromeda.Classes
{
    /// <summary>
    /// Mono looks for the GalraLixBiosSupportAPI libraries beside the assembly. When the assembly runs shadow-copied
    /// (test runners), they stay in the folder it was installed in: load them from there before any DllImport binds.
    /// </summary>
    internal static class NativeLibraryLoader
    {
        private const int RTLD_NOW_GLOBAL = 0x102;

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [ModuleInitializer]
        internal static void LoadFromInstallFolder()
        {
            Assembly assembly = typeof(NativeLibraryLoader).Assembly;
            string installed = Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath);
            if (Environment.OSVersion.Platform != PlatformID.Unix || installed == Path.GetDirectoryName(assembly.Location))
                return;
            foreach (string library in Directory.GetFiles(installed, "libGalraLixBiosSupportAPI*.so"))
                dlopen(library, RTLD_NOW_GLOBAL);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
