using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// How the settings panel shows an enum value that the settings store by its name.
    /// </summary>
    internal static class EnumHelper
    {
        /// <summary>
        /// The value's display name: the DisplayName attribute's text, else the Description
        /// attribute's, else the name itself. A name that is not a value of the enum is shown as it
        /// is.
        /// </summary>
        public static string GetEnumDisplayName<TEnum>(string name) where TEnum : struct
        {
            if (string.IsNullOrEmpty(name) || !Enum.TryParse<TEnum>(name, true, out var value))
            {
                return name;
            }

            var valueName = Enum.GetName(typeof(TEnum), value);
            var field = valueName == null ? null : typeof(TEnum).GetField(valueName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                return name;
            }

            var displayName = field.GetCustomAttributes<DisplayNameAttribute>(false).Select(a => a.DisplayName).FirstOrDefault(n => !string.IsNullOrEmpty(n));
            if (displayName != null)
            {
                return displayName;
            }

            var description = field.GetCustomAttributes<DescriptionAttribute>(false).Select(a => a.Description).FirstOrDefault(d => !string.IsNullOrEmpty(d));
            return description ?? valueName;
        }
    }
}
