/*
 * Binds a WPF Selector, such as a combo box, to the localized values of enum T, so the list shows
 * each item's Name and the selected value is its Value. There are three variants. One binds every
 * value. One binds every value except the excluded ones. One binds only the allowed values. Each
 * fetches the list from LocalizedEnum<T>.GetLocalizedValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using UiPath.Shared;

namespace UiPath.Shared.Activities.Design.Localization
{
    internal static class LocalizedComboBox
    {
        internal static void SetDescriptions<T>(Selector selector) where T : struct
        {
            List<LocalizedEnum> localizedValues = LocalizedEnum<T>.GetLocalizedValues();
            selector.ItemsSource = localizedValues;
            selector.DisplayMemberPath = "Name";
            selector.SelectedValuePath = "Value";
        }

        internal static void SetDescriptionsWithoutValues<T>(Selector selector, params T[] excludedValues) where T : struct
        {
            List<LocalizedEnum> localizedValues = LocalizedEnum<T>.GetLocalizedValues();
            // A null or empty exclusion list leaves the full list bound. Each T is boxed to Enum,
            // so Contains matches a value by both type and value.
            if (!excludedValues.IsNullOrEmpty<T>())
            {
                IEnumerable<Enum> valuesToExclude = excludedValues.Select((T v) => v as Enum);
                // ToList materializes the filtered items before the Clear below; a deferred query
                // over localizedValues would otherwise read the list after it had been emptied and
                // yield nothing.
                List<LocalizedEnum> newRange = (from v in localizedValues
                    where !valuesToExclude.Contains(v.Value)
                    select v).ToList();
                localizedValues.Clear();
                localizedValues.AddRange(newRange);
            }
            selector.ItemsSource = localizedValues;
            selector.DisplayMemberPath = "Name";
            selector.SelectedValuePath = "Value";
        }

        internal static void SetDescriptionsOnlyWithValues<T>(Selector selector, params T[] allowedValues) where T : struct
        {
            // With null or empty allowedValues nothing is assigned, so the selector keeps whatever
            // ItemsSource and paths it already had.
            if (!allowedValues.IsNullOrEmpty<T>())
            {
                IEnumerable<Enum> valuesToAllow = allowedValues.Select((T v) => v as Enum);
                // The value list is fetched here, but the filter is deferred and runs each time
                // the selector enumerates ItemsSource.
                IEnumerable<LocalizedEnum> localizedValues = from v in LocalizedEnum<T>.GetLocalizedValues()
                    where valuesToAllow.Contains(v.Value)
                    select v;
                selector.ItemsSource = localizedValues;
                selector.DisplayMemberPath = "Name";
                selector.SelectedValuePath = "Value";
            }
        }
    }
}
