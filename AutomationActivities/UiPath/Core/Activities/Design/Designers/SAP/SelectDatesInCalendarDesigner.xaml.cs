/*
 * Designer for selecting calendar dates in SAP, marked for WinGui and Fiori. It shows only the
 * date, range or week view that matches the model's SelectType, and refreshes that choice on load
 * and on each SelectType change. Combobox picks are written back to the Year and Week arguments.
 * Object library actions are forwarded to its target selector.
 */
using System;
using System.Activities;
using System.Activities.Presentation.View;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Design.SAP;
using UiPath.Core.Activities.SAP;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Design.Controls.Date;

namespace UiPath.Core.Activities.Design.Designers.SAP
{
    [SapSupportedFramework(SapSupportedFramework.WinGui)]
    [SapSupportedFramework(SapSupportedFramework.Fiori)]
    public partial class SelectDatesInCalendarDesigner : ISAPActivityTargetControl, IActivityDesigner2
    {
        /// <summary>
        /// Range(1950, 100) gives the years 1950 through 2049.
        /// </summary>
        public List<int> Years { get; set; } = Enumerable.Range(1950, 100).ToList();
        /// <summary>
        /// Weeks 1 through 53.
        /// </summary>
        public List<int> Weeks { get; set; } = Enumerable.Range(1, 53).ToList();

        public SelectDatesInCalendarDesigner()
        {
            InitializeComponent();
            Loaded += (_, _) =>
            {
                // Visibility is set before the model subscription, so the views match the stored
                // type before any change arrives.
                UpdateFieldsVisibility();
                ModelItem.PropertyChanged += OnModelPropertyChanged;
            };
            this.EnsureSapCheck();
        }

        public BaseTargetControl TargetControl => TargetSelector;

        /// <summary>
        /// Library actions are passed straight to the target selector control.
        /// </summary>
        public System.Threading.Tasks.Task RefreshLibraryContent() => TargetSelector.RefreshLibraryContent();
        public System.Threading.Tasks.Task AddToLibrary() => TargetSelector.AddToLibrary();
        public System.Threading.Tasks.Task UnlinkFromLibrary() => TargetSelector.UnlinkFromLibrary();

        public void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectType")
            {
                UpdateFieldsVisibility();
            }
        }

        void UpdateFieldsVisibility()
        {
            var type = (ModelItem.Properties["SelectType"]?.Value?.GetCurrentValue() as InArgument<DateSelectionType>).GetInArgumentValue();
            // With no SelectType value, all three views show; with Week, only WeekView stays
            // visible.
            var displayDate = !type.HasValue || type is DateSelectionType.Date;
            var displayRange = !type.HasValue || type is DateSelectionType.DateRange;
            var displayWeek = !type.HasValue || type is DateSelectionType.Week;

            DateView.Visibility = displayDate ? Visibility.Visible : Visibility.Collapsed;
            RangeView.Visibility = displayRange ? Visibility.Visible : Visibility.Collapsed;
            WeekView.Visibility = displayWeek ? Visibility.Visible : Visibility.Collapsed;
        }

        void ComboboxControlYearSelectionChanged(object sender, RoutedEventArgs e)
        {
            var index = (e.OriginalSource as ComboBox).SelectedIndex;
            // Index -1 means no selection and writes nothing. Otherwise the index maps into Years,
            // so index 5 stores 1955 as a literal InArgument.
            if (index != -1)
            {
                ModelItem.Properties["Year"].SetValue(new InArgument<int>(Years[index]));
            }
        }

        void ComboboxControlWeekSelectionChanged(object sender, RoutedEventArgs e)
        {
            var index = (e.OriginalSource as ComboBox).SelectedIndex;
            // Weeks use the same mapping: index 0 stores week 1.
            if (index != -1)
            {
                ModelItem.Properties["Week"].SetValue(new InArgument<int>(Weeks[index]));
            }
        }
    }
}
