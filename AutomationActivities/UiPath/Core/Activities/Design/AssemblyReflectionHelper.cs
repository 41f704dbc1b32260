using System;
using System.Activities;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// What the Inject .NET Code designer offers from a library: its public types, their public
    /// static methods and the arguments of one. Each library is loaded once per path; a library
    /// that fails to load keeps the failure and offers nothing.
    /// </summary>
    internal static class AssemblyReflectionHelper
    {
        private static readonly ConcurrentDictionary<string, CachedAssembly> s_assemblies =
            new ConcurrentDictionary<string, CachedAssembly>(StringComparer.OrdinalIgnoreCase);

        internal class CachedAssembly
        {
            public Assembly Assembly { get; set; }

            public Exception LoadException { get; set; }
        }

        public static CachedAssembly GetCachedAssembly(string path)
        {
            return s_assemblies.GetOrAdd(path, p =>
            {
                try
                {
                    return new CachedAssembly { Assembly = Assembly.LoadFrom(p) };
                }
                catch (Exception ex)
                {
                    return new CachedAssembly { LoadException = ex };
                }
            });
        }

        /// <summary>The full names of the library's public types, in name order.</summary>
        public static List<string> GetPublicTypes(string path)
        {
            return GetTypes(path).Select(t => t.FullName).ToList();
        }

        public static string GetPublicType(string path, int index)
        {
            return GetPublicTypes(path)[index];
        }

        /// <summary>The public static methods of the type as "ReturnType Name(ParameterType name, ...)".</summary>
        public static List<string> GetPublicStaticMethodSignatures(string path, string typeName)
        {
            return GetMethods(path, typeName).Select(GetSignature).ToList();
        }

        public static string GetMethodName(string path, string typeName, int index)
        {
            return GetMethods(path, typeName)[index].Name;
        }

        /// <summary>
        /// One argument for each parameter of the method, named as the parameter: an out parameter
        /// gives an out argument, a ref parameter an in/out one.
        /// </summary>
        public static Dictionary<string, Argument> GetMethodArguments(string path, string typeName, string methodName)
        {
            var arguments = new Dictionary<string, Argument>();
            var method = GetMethods(path, typeName).FirstOrDefault(m => m.Name == methodName);
            foreach (var p in method?.GetParameters() ?? Array.Empty<ParameterInfo>())
            {
                arguments[p.Name] = Argument.Create(p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType,
                    p.IsOut ? ArgumentDirection.Out : p.ParameterType.IsByRef ? ArgumentDirection.InOut : ArgumentDirection.In);
            }

            return arguments;
        }

        private static IEnumerable<Type> GetTypes(string path)
        {
            var assembly = GetCachedAssembly(path).Assembly;
            return assembly == null
                ? Enumerable.Empty<Type>()
                : assembly.GetExportedTypes().OrderBy(t => t.FullName, StringComparer.Ordinal);
        }

        private static List<MethodInfo> GetMethods(string path, string typeName)
        {
            return GetTypes(path).FirstOrDefault(t => t.FullName == typeName)
                ?.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
                .Where(m => !m.IsSpecialName && !m.IsGenericMethodDefinition)
                .OrderBy(m => m.MetadataToken)
                .ToList() ?? new List<MethodInfo>();
        }

        private static string GetSignature(MethodInfo method)
        {
            var parameters = method.GetParameters().Select(p =>
                $"{(p.IsOut ? "out " : p.ParameterType.IsByRef ? "ref " : string.Empty)}{(p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).Name} {p.Name}");
            return $"{method.ReturnType.Name} {method.Name}({string.Join(", ", parameters)})";
        }
    }
}
