// Stand-in for WMI (System.Management): Mono's System.Management throws NotImplementedException.
// Only the members the project calls. Win32_ComputerSystem answers Model and PCSystemType from the
// machine's DMI data (/sys/class/dmi/id), or from the folder named by GARRIVEL_DMI_DIR
// (stubs/machines/<model> holds such folders).
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            var instances = new List<ManagementObject>();
            if (className == "Win32_ComputerSystem")
            {
                string dir = Environment.GetEnvironmentVariable("GARRIVEL_DMI_DIR");
                if (string.IsNullOrEmpty(dir)) dir = "/sys/class/dmi/id";
                string model = readDmi(dir, "product_name");
                if (model != null)
                {
                    var properties = new Dictionary<string, object>();
                    properties["Model"] = model;
                    properties["PCSystemType"] = pcSystemType(readDmi(dir, "chassis_type"));
                    instances.Add(new ManagementObject(properties));
                }
            }
            return new ManagementObjectCollection(instances);
        }

        private static string readDmi(string dir, string name)
        {
            string file = Path.Combine(dir, name);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        // SMBIOS chassis types to Win32_ComputerSystem.PCSystemType: 1 desktop, 2 mobile, 0 unspecified.
        private static ushort pcSystemType(string chassis)
        {
            int type;
            if (!int.TryParse(chassis, out type)) return 0;
            switch (type)
            {
                case 8: case 9: case 10: case 14: case 31: case 32:
                    return 2;
                case 3: case 4: case 5: case 6: case 7: case 13: case 15: case 16: case 35: case 36:
                    return 1;
                default:
                    return 0;
            }
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found");
                return value;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }
}
