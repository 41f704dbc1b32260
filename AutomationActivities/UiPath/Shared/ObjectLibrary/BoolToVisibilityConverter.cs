/*
 * WPF value converter that maps true to the True visibility and anything else, such as false, null
 * or a non-bool, to False. True starts as Visible, the enum's default, and False starts as
 * Collapsed. ConvertBack returns Binding.DoNothing, so a two-way binding never writes a value back
 * to its source.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Data;

namespace UiPath.Shared.ObjectLibrary
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public Visibility True { get; set; }

        public Visibility False { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                bool val;
                if(value is bool && (val = (bool)value))
                {
                    return True;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            // Reached for false, null and non-bool input, and after any logged exception.
            return False;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
