using System;
using System.Collections.Generic;

namespace UiPath.Interop.Shared.Runtime
{
    /// <summary>
    /// Holds the managed assemblies the driver loads, keyed by short name with case-insensitive
    /// matching.
    /// </summary>
    public class DriverRuntime
    {
        /// <summary>
        /// Managed assemblies used by driver
        /// Dictionary<AssemblyShortName, FullPath>
        /// </summary>
        public Dictionary<string, string> ManagedAssemblies { get; set; } = new(StringComparer.InvariantCultureIgnoreCase);
    }
}
