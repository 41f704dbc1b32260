using System;
using System.Globalization;
using System.Windows.Data;

namespace UiPath.Shared.Activities.Design.Converters
{
    /// <summary>
    /// Converts a bool to one of two values and back; anything but true converts to False.
    /// </summary>
    public class BoolToGenericConverter<T> : IValueConverter
    {
        public T True { get; set; }

        public T False { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? True : False;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, True);
        }
    }
}
