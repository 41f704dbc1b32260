using System;
using System.ComponentModel;
using System.Reflection;

namespace UiPath.Shared.Activities.Services
{
    /// <summary>
    /// The names by which activity types are stored in settings and shown to the user.
    /// </summary>
    public static class TypeNameExtensions
    {
        /// <summary>
        /// "Namespace.Type, Assembly": the type's full name and its assembly's simple name, which
        /// Type.GetType reads back while the assembly is loaded.
        /// </summary>
        public static string GetAssemblyAndType(this Type type) => $"{type.FullName}, {type.Assembly.GetName().Name}";

        /// <summary>
        /// The name given by the type's DisplayName attribute, or null when it has none.
        /// </summary>
        public static string DisplayName(this Type type)
        {
            var name = type.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName;
            return string.IsNullOrEmpty(name) ? null : name;
        }

        /// <summary>
        /// The type's own name, without the generic arity ("GetEventInfo" for GetEventInfo`1).
        /// </summary>
        public static string FriendlyName(this Type type)
        {
            var name = type.Name;
            var tick = name.IndexOf('`');
            return tick < 0 ? name : name.Substring(0, tick);
        }
    }
}
