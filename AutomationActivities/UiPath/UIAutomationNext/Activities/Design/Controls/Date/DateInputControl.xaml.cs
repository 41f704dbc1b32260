/*
 * Code-behind for a date input control whose layout is defined in XAML. It declares bindable
 * dependency properties for the owning activity, the bound argument, label and hint text, a
 * required flag and a minimum date. Each is registered without metadata, so it starts at its
 * type's default and has no change callback. Setting one only stores the value for the XAML
 * bindings to read.
 */
using System;
using System.Activities.Presentation.Model;
using System.Windows;
using System.Windows.Controls;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.Controls.Date
{
    /// <summary>
    /// Interaction logic for DateInputControl.xaml
    /// </summary>
    public partial class DateInputControl : UserControl
    {
        public DateInputControl()
        {
            // Loads the XAML content. Named elements from the markup are not created before this
            // call.
            InitializeComponent();
        }

        public ModelItem OwnerActivity
        {
            // WPF bindings and XAML read and write through GetValue and SetValue directly, so any
            // logic added to these wrappers would not run for bound values.
            get => (ModelItem)GetValue(OwnerActivityProperty);
            set => SetValue(OwnerActivityProperty, value);
        }

        public ModelItem Argument
        {
            get => (ModelItem)GetValue(ArgumentProperty);
            set => SetValue(ArgumentProperty, value);
        }

        public String DisplayName
        {
            get => (string)GetValue(DisplayNameProperty);
            set => SetValue(DisplayNameProperty, value);
        }

        public string HintText
        {
            get => (string)GetValue(HintTextProperty);
            set => SetValue(HintTextProperty, value);
        }

        public bool IsRequired
        {
            get => (bool)GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        /// <summary>
        /// With no metadata, the default is null, so both model item properties stay null until
        /// set.
        /// </summary>
        public static readonly DependencyProperty OwnerActivityProperty =
            DependencyProperty.Register("OwnerActivity", typeof(ModelItem), typeof(DateInputControl));

        public static readonly DependencyProperty ArgumentProperty =
            DependencyProperty.Register("Argument", typeof(ModelItem), typeof(DateInputControl));

        public static readonly DependencyProperty DisplayNameProperty =
            DependencyProperty.Register("DisplayName", typeof(string), typeof(DateInputControl));

        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.Register("HintText", typeof(string), typeof(DateInputControl));

        /// <summary>
        /// With no metadata, the default is false.
        /// </summary>
        public static readonly DependencyProperty IsRequiredProperty =
            DependencyProperty.Register("IsRequired", typeof(bool), typeof(DateInputControl));

        public DateTime Minimum
        {
            get => (DateTime)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>
        /// With no metadata, the default is default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(DateTime), typeof(DateInputControl));
    }
}
