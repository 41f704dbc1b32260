using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UiPath.UIAutomationNext.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Models
{
    /// <summary>
    /// A scope as the designers show it: its name, icon and guid, the model items of the scope and
    /// of its guid property, and whether it is chosen.
    /// </summary>
    internal class UIAutomationScopeDesignInfo : IUIAutomationScopeDesignInfo
    {
        private string _displayName;
        private object _icon;
        private bool _isSelected;
        private bool _isLoose;

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName
        {
            get => _displayName;
            set => Set(ref _displayName, value);
        }

        /// <summary>
        /// Plain auto-properties raise no PropertyChanged. Only name, icon, selection and looseness
        /// notify.
        /// </summary>
        public string ScopeGuid { get; set; }

        public bool IsIdentifierVariable { get; set; }

        public object Icon
        {
            get => _icon;
            set => Set(ref _icon, value);
        }

        public ModelItem ScopeModelItem { get; set; }

        public ModelItem GuidPropertyModelItem { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => Set(ref _isSelected, value);
        }

        public bool IsLoose
        {
            get => _isLoose;
            set => Set(ref _isLoose, value);
        }

        public System.Activities.InArgument<string> Selector { get; set; }

        /// <summary>
        /// Skips the event when the default comparer finds the values equal, so setting the same
        /// value twice notifies once.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            // Raised after the field is written, so handlers read the new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
