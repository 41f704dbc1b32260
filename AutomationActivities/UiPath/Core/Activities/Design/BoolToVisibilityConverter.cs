/*
 * WPF converter that maps true to Visible and false to Collapsed through the shared generic
 * boolean converter.
 */
using System.Windows;

namespace UiPath.Core.Activities.Design
{
    class BoolToVisibilityConverter : UiPath.Shared.Activities.Design.Converters.BoolToGenericConverter<Visibility>
    {
        public BoolToVisibilityConverter()
        {
            True = Visibility.Visible;
            False = Visibility.Collapsed;
        }
    }
}
