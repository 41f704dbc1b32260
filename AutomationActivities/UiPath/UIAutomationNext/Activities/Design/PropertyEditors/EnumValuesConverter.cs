using System;
using System.Activities;
using System.Globalization;
using System.Windows.Data;
using UiPath.Shared;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Gives the values of the enum a property holds, by their display names; for an argument, the
    /// enum it carries. Anything else gives no values.
    /// </summary>
    internal class EnumValuesConverter : IValueConverter
    {
        public static EnumValuesConverter Instance { get; } = new();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not Type type)
            {
                return null;
            }

            if (typeof(Argument).IsAssignableFrom(type) && type.IsGenericType)
            {
                type = type.GetGenericArguments()[0];
            }

            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsEnum ? LocalizedEnum.GetLocalizedValues(type) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
