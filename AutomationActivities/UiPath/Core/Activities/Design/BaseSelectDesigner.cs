/*
 * Gives an activity designer a drop-down whose entries come from a list property on the activity.
 * The full list is kept in SelectItems, while the model holds at most 50 entries. On load, the
 * designer attaches its model handler once and reloads the list. Picking an entry writes it to the
 * single-item property and moves the 50-entry window on the model around the pick. A one-shot flag
 * makes the designer ignore the Items change caused by its own writes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Statements;
using System.Activities.Presentation.Model;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Markup;
using UiPath.UIAutomationNext.Enums;


namespace UiPath.Core.Activities.Design
{
    public class BaseSelectDesigner : ActivityDesigner, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// When false, the next Items change on the model counts as the designer's own trimming
        /// write. That change is skipped once and the flag is set back to true.
        /// </summary>
        private bool _canItemsChange = true;
        /// <summary>
        /// Largest number of entries written back to Items. Half of it, 25, is how far the window
        /// reaches on each side of a selected entry.
        /// </summary>
        private const int MaxItemsCount = 50;
        private bool _isLoaded;

        #endregion


        #region Properties

        /// <summary>
        /// The full list last read from the model. After trimming, the model holds only a slice of
        /// it.
        /// </summary>
        public List<string> SelectItems { get; set; } = new List<string>();
        /// <summary>
        /// Names of the model properties this designer reads and writes. Derived designers can
        /// override them.
        /// </summary>
        protected virtual string ItemsPropertyName => "Items";
        protected virtual string ItemPropertyName => "Item";

        #endregion


        #region Constructors

        public BaseSelectDesigner() : base()
        {
            Loaded += OnLoaded;
        }

        #endregion

        #region Public Methods

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null here, so the three library methods below return an already completed task unless a
        /// derived designer supplies a control.
        /// </summary>
        protected virtual TargetSelectorControl TargetSelectorControl => null;

        public Task RefreshLibraryContent()
        {
            return TargetSelectorControl?.RefreshLibraryContent() ?? Task.CompletedTask;
        }
        public Task AddToLibrary() => TargetSelectorControl?.AddToLibrary() ?? Task.CompletedTask;
        public Task UnlinkFromLibrary() => TargetSelectorControl?.UnlinkFromLibrary() ?? Task.CompletedTask;


        /// <summary>
        /// Writes the picked value as a literal string argument and then re-centers the Items
        /// window. When nothing is picked, it clears the property and leaves the window as it is.
        /// </summary>
        public void ComboboxControlSelectionChanged(object sender, RoutedEventArgs e)
        {
            var value = (e.OriginalSource as ComboBox).SelectedValue;
            if (value != null)
            {
                ModelItem.Properties[ItemPropertyName].SetValue(new InArgument<string>(value.ToString()));
                UpdateItemsSelectionChanged((e.OriginalSource as ComboBox).SelectedIndex);
            }
            else
            {
                ModelItem.Properties[ItemPropertyName].SetValue(null);
            }
        }

        #endregion


        #region Private Methods

        private void ModelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ItemsPropertyName)
            {
                if (!_canItemsChange)
                {
                    _canItemsChange = true;
                }
                else if (_canItemsChange)
                {
                    // A change not made by this designer reloads SelectItems from the model.
                    UpdatedItemsSourceChanged();
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, so the model handler is attached only the first
            // time, while the list is reloaded on every load.
            if (!_isLoaded)
            {
                ModelItem.PropertyChanged += ModelItemPropertyChanged;

                _isLoaded = true;
            }

            UpdatedItemsSourceChanged();
        }

        private void NotifyPropertyChanged(string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void UpdateItemsSelectionChanged(int selectedIndex)
        {
            // An index of -1 means nothing is selected, so the window stays as it is.
            if (selectedIndex == -1)
            {
                return;
            }


            // Lists of 50 entries or fewer are never windowed.
            if (SelectItems.Count > MaxItemsCount)
            {
                var startIndex = 0;
                var endIndex = SelectItems.Count - 1;

                // With 120 entries, index 60 gives 36 to 85. Index 10 gives 0 to 49 through the
                // start-at-zero rule. Index 110 reaches the end, so the window slides back to 70
                // to 119. Each result holds 50 entries.
                if (selectedIndex >= MaxItemsCount / 2)
                {
                    startIndex = selectedIndex - MaxItemsCount / 2 + 1;
                }

                if (selectedIndex + MaxItemsCount / 2 < SelectItems.Count)
                {
                    endIndex = selectedIndex + MaxItemsCount / 2;
                }

                if (endIndex == SelectItems.Count - 1)
                {
                    startIndex = Math.Max(0, SelectItems.Count - MaxItemsCount);
                }

                if (startIndex == 0)
                {
                    endIndex = Math.Min(SelectItems.Count - 1, MaxItemsCount - 1);
                }

                // Marks the next write as the designer's own, so the change handler does not
                // replace the full SelectItems list with the slice.
                _canItemsChange = false;

                ModelItem.Properties[ItemsPropertyName].SetValue(SelectItems.GetRange(startIndex, endIndex - startIndex + 1));
            }
        }

        private void UpdatedItemsSourceChanged()
        {
            List<string> result = null;
            try
            {
                // A failed read, or a value that is not a List<string>, ends up as an empty list.
                result = ModelItem.Properties[ItemsPropertyName].ComputedValue as List<string>;
            }
            catch (Exception) { }

            if (result != null)
            {
                SelectItems = result;
            }
            else
            {
                SelectItems = new List<string>();
            }

            // Long lists are cut to their first 50 entries on the model, while SelectItems still
            // refers to the full list.
            if (SelectItems.Count > MaxItemsCount)
            {
                _canItemsChange = false;

                ModelItem.Properties[ItemsPropertyName].SetValue(SelectItems.GetRange(0, Math.Min(MaxItemsCount, SelectItems.Count)));
            }

            // Tells bindings that SelectItems was replaced.
            NotifyPropertyChanged("SelectItems");
        }

        #endregion
    }
}
