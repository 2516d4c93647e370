using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GarriVel.Tools.Classes
{
    /// <summary>
    /// Creates the COM object of a class id. There is no COM here: the class is the loaded type whose [Guid] is the class id,
    /// and it must implement the interface whose [Guid] is the interface id.
    /// </summary>
    public class UacAPI
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public T getCom<T>(Guid clsid, Guid iid)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = loadableTypes(assembly).FirstOrDefault(t => t.IsClass && !t.IsAbstract && t.GUID == clsid);
                if (type == null) continue;
                if (!type.GetInterfaces().Any(i => i.GUID == iid))
                    throw new InvalidCastException("The class " + clsid + " does not implement the interface " + iid);
                return (T)Activator.CreateInstance(type);
            }
            throw new COMException("Class not registered: " + clsid, REGDB_E_CLASSNOTREG);
        }

        private static Type[] loadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
            catch
            {
                return new Type[0];
            }
        }
    }
}
