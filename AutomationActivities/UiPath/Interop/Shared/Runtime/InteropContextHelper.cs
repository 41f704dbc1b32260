/*
 * Walks an assembly's reference graph breadth-first, loading each reference and keeping only those
 * whose company attribute is "UiPath". GatherDependencies returns a case-insensitive map from
 * short assembly name to file location, and queues each kept assembly so its own references are
 * walked in turn. Assemblies from other companies are neither recorded nor walked further.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UiPath.Interop.Shared.Runtime
{
    internal class InteropContextHelper
    {
        public const string InteropName = "UiPath.Interop";
        public const string DependenciesCompanyName = "UiPath";

        public static Dictionary<string, string> GatherDependencies(Assembly root)
        {
            // The root itself is only recorded if some walked assembly references it.
            Dictionary<string, string> dependencies = new(StringComparer.InvariantCultureIgnoreCase);
            // Work list that grows during the loop; the index-based loop reaches the entries
            // appended while it runs.
            List<Assembly> loaded = new List<Assembly>() { root };
            HashSet<string?> visited = new HashSet<string?>();

            for (var i = 0; i < loaded.Count; ++i)
            {
                var assembly = loaded[i];
                var name = assembly.FullName;
                if (name is null)
                {
                    continue;
                }

                visited.Add(name);

                // Assembly.Load below loads each reference into the current context as a side
                // effect; any reference that fails to load or inspect is skipped by the empty
                // catch, and the walk continues with the rest.
                var referencedAssemblyNames = assembly.GetReferencedAssemblies();
                foreach (var referencedAssemblyName in referencedAssemblyNames)
                {
                    try
                    {
                        var referencedAssembly = Assembly.Load(referencedAssemblyName);
                        var companyAttribute = referencedAssembly.GetCustomAttribute<AssemblyCompanyAttribute>();
                        if (companyAttribute?.Company != DependenciesCompanyName)
                        {
                            continue;
                        }

                        var assemblyName = referencedAssemblyName.Name;
                        if (assemblyName is null)
                        {
                            continue;
                        }

                        // A later sighting of the same short name overwrites the earlier location,
                        // so the last one seen wins.
                        dependencies[assemblyName] = referencedAssembly.Location;

                        var referencedAssemblyFullName = referencedAssembly.FullName;
                        // Only assemblies not yet walked are queued, which stops cycles in the
                        // reference graph from looping forever.
                        if (referencedAssemblyFullName is not null && !visited.Contains(referencedAssemblyFullName))
                        {
                            loaded.Add(referencedAssembly);
                        }
                    }
                    catch
                    {

                    }
                }
            }

            return dependencies;
        }
    }
}
