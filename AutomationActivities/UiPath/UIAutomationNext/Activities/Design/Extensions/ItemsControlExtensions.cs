/*
 * Fills an items control with the localized values of enum T. Each item shows its Name unless a
 * template is already set, and a selector gets the underlying Value as its SelectedValue.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using UiPath.Shared;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class ItemsControlExtensions
    {
        public static void SetLocalizedEnumSource<T>(this ItemsControl control) where T : struct
        {
            control.ItemsSource = LocalizedEnum<T>.GetLocalizedValues();

            if (control.ItemTemplate == null)
            {
                control.DisplayMemberPath = "Name";
            }

            if (control is Selector selector)
            {
                selector.SelectedValuePath = "Value";
            }
        }
    }
}
