/*
 * Designer code-behind for a keypress trigger with scheduling. It publishes the special-key names,
 * fills the scheduling-mode combo box with localized enum values once the controls exist, and
 * rejects any key selection that is not a SpecialKey name. Text search is enabled only for the
 * open drop-down.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Element.Keyboard;
using UiPath.Platform.Triggers;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Core.Activities.Design
{
    public partial class KeypressTriggerV2Designer
    {
        public KeypressTriggerV2Designer()
        {
            SpecialKeys = SpecialKeyService.Instance.GetSpecialKeys();
            InitializeComponent();
            // This must follow InitializeComponent, which is where cbSchedulingMode is created.
            cbSchedulingMode.SetLocalizedEnumSource<TriggerActionSchedulingMode>(null);
        }
        public IEnumerable<string> SpecialKeys { get; }

        private void SpecialKeysCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null or empty addition is left alone; only non-null text that fails the
            // case-insensitive SpecialKey parse clears the selection.
            if (e.AddedItems.Count is not 0 && e.AddedItems[0] is not null && !Enum.TryParse<SpecialKey>(e.AddedItems[0].ToString(), true, out _))
            {
                SpecialKeysCombo.SelectedIndex = -1;
            }
        }

        private void SpecialKeysCombo_OnDropDownOpened(object sender, EventArgs e)
        {
            SpecialKeysCombo.IsTextSearchEnabled = true;
        }

        private void SpecialKeysCombo_OnDropDownClosed(object sender, EventArgs e)
        {
            // Closing the list turns text search off, so keystrokes do not change the chosen key.
            SpecialKeysCombo.IsTextSearchEnabled = false;
        }
    }
}
