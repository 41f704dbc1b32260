/*
 * View model for an auto-complete box that holds the typed text, the candidate items, the selected
 * item and whether the suggestion popup is open. It turns the Enter, Escape and Tab keys into
 * commit or dismiss actions. A commit copies the selected item's name into Text, closes the popup
 * and raises AutoCompleted, while a dismiss only closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class AutoCompleteBoxViewModel : BaseViewModel
    {
        private AutoCompleteBoxItem _selectedItem;
        private string _text;
        private bool _isPopupOpen;
        private IEnumerable<AutoCompleteBoxItem> _data;

        public event EventHandler AutoCompleted;

        public bool IsPopupOpen
        {
            get { return _isPopupOpen; }
            set { SetIfChanged(value, ref _isPopupOpen); }
        }

        public AutoCompleteBoxItem SelectedItem
        {
            get { return _selectedItem; }
            set { SetIfChanged(value, ref _selectedItem); }
        }

        public string Text
        {
            get { return _text; }
            set { SetIfChanged(value, ref _text); }
        }

        public IEnumerable<AutoCompleteBoxItem> Data
        {
            get { return _data; }
            set { SetIfChanged(value, ref _data); }
        }

        /// <summary>
        /// Acts only while the popup is open and returns true when it consumed the key. Enter with
        /// nothing selected sets Text to null before raising AutoCompleted.
        /// </summary>
        public bool ProcessKey(Key key)
        {
            if (!IsPopupOpen)
            {
                return false;
            }

            if (key == Key.Enter)
            {
                IsPopupOpen = false;
                Text = SelectedItem?.Name;
                AutoCompleted?.Invoke(this, EventArgs.Empty);
                return true;
            }
            else if (key == Key.Escape)
            {
                IsPopupOpen = false;
                return true;
            }

            return false;
        }

        public bool ProcessPreviewKey(Key key)
        {
            // Enter and Escape are reported as handled in the preview pass whether or not the
            // popup is open. Tab commits the selection but returns false.
            if (key == Key.Enter || key == Key.Escape)
            {
                return true;
            }
            else if (key == Key.Tab && IsPopupOpen)
            {
                Text = SelectedItem?.Name;
                IsPopupOpen = false;
                AutoCompleted?.Invoke(this, EventArgs.Empty);
                return false;
            }

            return false;
        }
    }
}
