using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class AssemblyExtensions
    {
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
    }
}
