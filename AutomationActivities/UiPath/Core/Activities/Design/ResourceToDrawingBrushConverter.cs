/*
 * Looks up a DrawingBrush icon by key in the assembly's icon resource dictionaries, trying the
 * dark-theme dictionary first when the theme service reports the Dark theme. The key is the
 * converter parameter when one is given, otherwise the bound value, in its string form. Errors are
 * traced and give null.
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

namespace UiPath.Core.Activities.Design
{
    internal class ResourceToDrawingBrushConverter : IValueConverter
    {
        /// <summary>
        /// Loaded once per type from the assembly's themes XAML through a pack URI built from the
        /// assembly name.
        /// </summary>
        private static readonly ResourceDictionary s_icons = new()
        {
            Source = new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/themes/icons.xaml")
        };

        private static readonly ResourceDictionary s_darkIcons = new()
        {
            Source = new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/themes/darkthemeicons.xaml")
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var input = parameter ?? value;
                if (input == null)
                    return null;

                object key = input;
                // Non-string values are looked up by their ToString text, e.g. an enum member
                // named Click gives the key "Click".
                if (input is not string)
                    key = input.ToString();

                DrawingBrush icon = null;
                if (ThemeService.Theme is "Dark")
                {
                    icon = s_darkIcons[key] as DrawingBrush;
                }

                // Falls back to the light dictionary when the theme is not dark or the dark one
                // has no brush for the key; a key missing from both leaves icon null.
                icon ??= s_icons[key] as DrawingBrush;

                return icon.TryFreeze();
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
