using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class AssemblyExtensions
    {
        private static readonly ConcurrentDictionary<string, Type> s_typesByKey = new ConcurrentDictionary<string, Type>();

        public static string GetVersionAsString(this Assembly assembly)
        {
            return assembly.GetName().Version?.ToString();
        }

        /// <summary>
        /// The assembly's types, leaving out those that cannot be loaded because a reference of
        /// theirs is missing, instead of failing for all of them.
        /// </summary>
        public static IEnumerable<Type> GetLoadableTypes(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// The first loadable type of the assembly that the predicate accepts, looked up once per
        /// key and then kept, a missing one included; false when there is none.
        /// </summary>
        public static bool TryGetTypeByName(this Assembly assembly, Func<Type, bool> predicate, string key, out Type type)
        {
            type = s_typesByKey.GetOrAdd(key, _ => assembly.GetLoadableTypes().FirstOrDefault(predicate));
            return type != null;
        }
    }
}
