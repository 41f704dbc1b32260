/*
 * Designer code-behind for a key trigger. The constructor loads the special-key names into
 * SpecialKeys for the combo box. The combo box handlers throw out any selection that is not a
 * SpecialKey name, and they allow typed text search only while the drop-down is open.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Models;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Element.Keyboard;

namespace UiPath.Core.Activities.Design
{
    public partial class KeyTriggerDesigner
    {
        public IEnumerable<string> SpecialKeys { get; }

        public KeyTriggerDesigner()
        {
            // SpecialKeys is filled before InitializeComponent because the get-only property
            // raises no change notification, so bindings made while the XAML is built must already
            // see the list.
            SpecialKeys = SpecialKeyService.Instance.GetSpecialKeys();
            InitializeComponent();
        }

        private void SpecialKeysCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection with SelectedIndex = -1 raises this event again with no added
            // items, and the Count check lets that call through without another reset.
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
            SpecialKeysCombo.IsTextSearchEnabled = false;
        }
    }
}
