/*
 * Turns a resource key into a frozen image taken from drawing-brush icon dictionaries. It prefers
 * the dark set when the theme service reports the dark theme. Any exception is traced at error
 * level and yields null.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;

namespace UiPath.Core.Activities.Design.Converters
{
    internal class ResourceToImageConverter : IValueConverter
    {
        /// <summary>
        /// Both dictionaries load once per type from the executing assembly's themes folder.
        /// </summary>
        private static readonly ResourceDictionary s_icons = new() { Source = new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/themes/icons.xaml") };
        private static readonly ResourceDictionary s_darkIcons = new() { Source = new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/themes/darkthemeicons.xaml") };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The converter parameter takes precedence over the bound value.
                var data = parameter ?? value;
                if (data == null)
                    return null;

                var key = data;
                // Keys that are not strings, such as enum values, are looked up by their ToString
                // text.
                if (!(data is string))
                    key = data.ToString();

                DrawingBrush imgBrush = null;
                if (ThemeService.Theme == "Dark")
                    imgBrush = s_darkIcons[key] as DrawingBrush;
                // Falls back to the default dictionary when the dark lookup gives no DrawingBrush.
                imgBrush ??= s_icons[key] as DrawingBrush;
                DrawingImage img = null;

                if (imgBrush != null)
                    img = new DrawingImage { Drawing = imgBrush.Drawing.TryFreeze() };

                return img.TryFreeze();
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion runs one way only: returning DoNothing leaves the source unchanged.
            return Binding.DoNothing;
        }
    }
}
