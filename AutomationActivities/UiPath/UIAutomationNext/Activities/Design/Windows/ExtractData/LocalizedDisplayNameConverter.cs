using System;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    /// <summary>
    /// Converter to transform a property name to its localized display name
    /// </summary>
    internal class LocalizedDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            var valueType = value.GetType();

            LocalizedDisplayNameAttribute attribute;
            // Enums carry the attribute on each member field, found by name. Other types carry it
            // on the type itself.
            if (valueType.IsEnum)
            {
                // Handle Enum and extract display name from its corresponding field
                var field = valueType.GetFields(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(f => f.Name == value?.ToString());
                // A combined flags value such as "A, B", or an undefined number, matches no field,
                // so the value is returned unchanged.
                attribute = field?.GetCustomAttribute<LocalizedDisplayNameAttribute>();
            }
            else
            {
                attribute = valueType.GetCustomAttribute<LocalizedDisplayNameAttribute>();
            }

            // If the attribute exists, return the display name as the converted value, otherwise the value itself
            return attribute?.DisplayName ?? value;
        }

        /// <summary>
        /// DoNothing leaves the source unchanged on write-back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => Binding.DoNothing;
    }
}
