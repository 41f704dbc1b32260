/*
 * Hotkey designer that offers a combo of special key names and keeps the activity's SpecialKey
 * flag in step with the combo. Picking an item sets the flag to true if its text parses as a
 * SpecialKey enum value, ignoring case. Otherwise the selection and the flag are cleared. Editing
 * the text away from the selected item also clears both. Free typing with no selection is forced
 * to lower case. Text search works only while the dropdown is open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Element.Keyboard;
using UiPath.Shared.Activities.Services;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Core.Activities.Design
{
    public partial class SendHotkeyDesigner
    {
        public IEnumerable<string> SpecialKeys { get; }
        public SendHotkeyDesigner()
        {
            // Filled before InitializeComponent so XAML bindings to SpecialKeys see the list
            // already set.
            SpecialKeys = SpecialKeyService.Instance.GetSpecialKeys();
            InitializeComponent();
        }

        private void SpecialKeysCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is cleared (as with SelectedIndex = -1
            // below), so a reset does not re-enter this branch.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] != null)
            {
                // ignoreCase is true, so item text that differs from an enum name only in case
                // still counts as a key.
                if( !Enum.TryParse(e.AddedItems[0].ToString(), true, out SpecialKey key))
                {
                    SpecialKeysCombo.SelectedIndex = -1;
                    ModelItem.Properties["SpecialKey"].SetValue(ArgumentFactoryHelper.CreateLiteralArgument(false));
                }
                else
                {
                    ModelItem.Properties["SpecialKey"].SetValue(ArgumentFactoryHelper.CreateLiteralArgument(true));
                }
            }
        }

        private void ComboBox_TextChanged(object sender, RoutedEventArgs e)
        {
            if (SpecialKeysCombo.SelectedIndex >= 0)
            {
                // Case-sensitive compare: any edit that makes the text differ from the selected
                // item means the user has left the list.
                if (string.Compare(SpecialKeysCombo.SelectedItem as string, SpecialKeysCombo.Text) != 0)
                {
                    SpecialKeysCombo.SelectedIndex = -1;
                    ModelItem.Properties["SpecialKey"].SetValue(ArgumentFactoryHelper.CreateLiteralArgument(false));
                }
            }
            else
            {
                // Setting Text fires this handler again, but then the text already equals its
                // lower-case form, so it stops; null text gives null and changes nothing.
                var lower = SpecialKeysCombo.Text?.ToLowerInvariant();
                if (SpecialKeysCombo.Text != lower)
                {
                    SpecialKeysCombo.Text = lower;
                }
            }
        }

        private void SpecialKeysCombo_OnDropDownOpened(object sender, EventArgs e)
        {
            // Enabled only while the list is open, so typing in the closed combo does not
            // auto-select items.
            SpecialKeysCombo.IsTextSearchEnabled = true;
        }

        private void SpecialKeysCombo_OnDropDownClosed(object sender, EventArgs e)
        {
            SpecialKeysCombo.IsTextSearchEnabled = false;
        }
    }
}
