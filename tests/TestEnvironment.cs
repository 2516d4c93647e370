using System;
using System.IO;
using Xunit;

// Tests share the registry, environment variables and remoting ports: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalraLix.Tests
{
    /// <summary>Paths of the checkout and a way to run code as one of the stand-in machines.</summary>
    public static class TestEnvironment
    {
        public static string RootDir
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs", "machines")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return dir;
            }
        }

        /// <summary>Points the WMI stand-in at stubs/machines/{name} (null: no machine data) until disposed.</summary>
        public static IDisposable Machine(string name)
        {
            string previous = Environment.GetEnvironmentVariable("GARRIVEL_DMI_DIR");
            Environment.SetEnvironmentVariable("GARRIVEL_DMI_DIR",
                name == null ? Path.Combine(RootDir, "stubs", "machines", "none") : Path.Combine(RootDir, "stubs", "machines", name));
            return new Restore(() => Environment.SetEnvironmentVariable("GARRIVEL_DMI_DIR", previous));
        }

        private class Restore : IDisposable
        {
            private readonly Action action;
            public Restore(Action action) { this.action = action; }
            public void Dispose() { action(); }
        }
    }
}
