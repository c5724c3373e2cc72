// Stand-in for SelvoVan.CommonClasses, an outside library that no registry serves:
// only the members that src/ calls.
using System;
using System.Reflection;

namespace SelvoVan.CommonClasses
{
    public delegate void GenericDelegate();

    public delegate void GenericDelegate<T>(T arg);

    public static class AssemblyInformation
    {
        /// <summary>True when the hosting program is the one named Fusion.</summary>
        public static bool IsFusion
        {
            get
            {
                Assembly host = Assembly.GetEntryAssembly();
                return host != null && string.Equals(host.GetName().Name, "Fusion", StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    public static class EventsHelper
    {
        /// <summary>Calls every handler of the event with the given arguments.</summary>
        public static void Fire(Delegate del, params object[] args)
        {
            if (del == null)
                return;
            foreach (Delegate handler in del.GetInvocationList())
                handler.DynamicInvoke(args);
        }
    }
}
