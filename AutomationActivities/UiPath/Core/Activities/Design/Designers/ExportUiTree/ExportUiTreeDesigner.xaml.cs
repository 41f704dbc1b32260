/*
 * Designer for exporting a UI tree. It fills the framework and format comboboxes from localized
 * enum lists and exposes file-dialog text and a TargetSet flag for bindings. The Loaded and
 * Unloaded handlers swap each other in. As a result, the model PropertyChanged subscription exists
 * only between a load and the next unload, and during that time TargetSet follows the Target
 * property.
 */
using System;
using System.Activities.Presentation.View;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Core.Activities.UiTree;
using UiPath.Shared;

namespace UiPath.Core.Activities.Design.Designers.ExportUiTree
{
    public partial class ExportUiTreeDesigner : INotifyPropertyChanged
    {
        bool _targetSet;

        public ExportUiTreeDesigner()
        {
            InitializeComponent();
            InitCombobox(UiFrameworkCombobox, LocalizedEnum<UiTree.SelectorStrategy>.GetLocalizedValues());
            InitCombobox(ExportFormatCombobox, LocalizedEnum<ExportFormat>.GetLocalizedValues());

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// File-dialog filter pairs: one entry for both extensions, then XML only, then JSON only.
        /// </summary>
        public string UiTreeFormatFilter => UiPath_Core_Activities_Design.ExportUiTreeFileFilter + "|*.xml;*.json|XML|*.xml|JSON|*.json";

        public bool TargetSet
        {
            get => _targetSet;
            set
            {
                _targetSet = value;
                // Raises PropertyChanged on every set, even when the value is the same.
                PropertyChanged?.Invoke(this, new(nameof(TargetSet)));
            }
        }

        public string UiTreeDefaultFileName => UiPath_Core_Activities_Design.ExportUiTreeDefaultFileName;

        /// <summary>
        /// Reads whether a target exists, then subscribes to model changes. The handler removes
        /// itself, so this runs once per load.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A missing Target property counts as not set.
            TargetSet = ModelItem.Properties["Target"]?.Value != null;
            ModelItem.PropertyChanged += OnModelItemPropertyChanged;

            Loaded -= OnLoaded;
            // Removing before adding leaves a single Unloaded handler, whether or not one was
            // already attached.
            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Drops the model subscription and then removes itself, so this also runs once per unload.
        /// </summary>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ModelItem.PropertyChanged -= OnModelItemPropertyChanged;

            Unloaded -= OnUnloaded;
            Loaded += OnLoaded;
        }

        void OnModelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Target recompute the flag.
            if (e.PropertyName.Equals("Target"))
            {
                TargetSet = ModelItem.Properties["Target"]?.Value != null;
            }
        }

        void InitCombobox(ComboBox combobox, List<LocalizedEnum> values)
        {
            combobox.ItemsSource = values;
            // Items show their Name, while SelectedValue yields their Value.
            combobox.DisplayMemberPath = "Name";
            combobox.SelectedValuePath = "Value";
        }
    }
}
