using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UiPath.Shared.Activities.Design.Extensions
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Lists the localized values of the enum that the filter accepts (all without one), shown
        /// by name and selected by value.
        /// </summary>
        public static void SetLocalizedEnumSource<T>(this ItemsControl control, Func<T, bool> filter = null) where T : struct
        {
            control.ItemsSource = LocalizedEnum<T>.GetLocalizedValues(filter);
            control.DisplayMemberPath = nameof(LocalizedEnum.Name);
            if (control is Selector selector)
            {
                selector.SelectedValuePath = nameof(LocalizedEnum.Value);
            }
        }
    }
}
