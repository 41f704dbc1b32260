using System;
using System.ComponentModel;
using System.Reflection;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// The display name that the value's field carries; null when it has none.
        /// </summary>
        public static string GetDisplayName(this Enum value) => GetField(value)?.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName;

        /// <summary>
        /// The description that the value's field carries; null when it has none.
        /// </summary>
        public static string GetDescription(this Enum value) => GetField(value)?.GetCustomAttribute<DescriptionAttribute>()?.Description;

        private static FieldInfo GetField(Enum value) => value?.GetType().GetField(value.ToString());
    }
}
