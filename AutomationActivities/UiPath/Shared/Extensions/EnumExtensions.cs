using System;
using System.ComponentModel;
using System.Reflection;

namespace UiPath.Shared.Extensions
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// Reads the attribute of the given type that the enum value's field carries; false when
        /// the field has none, or the value names no field.
        /// </summary>
        public static bool TryGetAttribute<TAttribute>(this Enum value, out TAttribute attribute)
            where TAttribute : Attribute
        {
            attribute = value.GetType().GetField(value.ToString())?.GetCustomAttribute<TAttribute>();
            return attribute is not null;
        }

        /// <summary>
        /// The display name that the value's field carries, localized when its attribute is; the
        /// value's name when it has none.
        /// </summary>
        public static string GetDisplayName(this Enum value) =>
            value.TryGetAttribute<DisplayNameAttribute>(out var displayName) ? displayName.DisplayName : value.ToString();
    }
}
