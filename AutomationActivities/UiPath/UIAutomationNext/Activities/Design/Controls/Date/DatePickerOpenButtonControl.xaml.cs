/*
 * Code-behind for a date picker control that follows a workflow expression. Whenever the
 * Expression property changes, it tries to read the model item's current value as a
 * Literal<DateTime>. If that gives a date, the date is pushed into the DatePicker element. A null
 * item, or a value that is not a DateTime literal, leaves the picker as it was.
 */
using System;
using System.Activities.Expressions;
using System.Activities.Presentation.Model;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using ActiproSoftware.Windows.Controls.Editors;

namespace UiPath.UIAutomationNext.Activities.Design.Controls.Date
{
    /// <summary>
    /// Interaction logic for DatePickerOpenButtonControl.xaml
    /// </summary>
    public sealed partial class DatePickerOpenButtonControl
    {
        /// <summary>
        /// Registered with nameof, so the names stay in step with the CLR properties. The
        /// OnPropertyChanged name check depends on this.
        /// </summary>
        public static readonly DependencyProperty ExpressionProperty =
            DependencyProperty.Register(nameof(Expression), typeof(ModelItem), typeof(DatePickerOpenButtonControl));

        public static readonly DependencyProperty OwnerActivityProperty =
            DependencyProperty.Register(nameof(OwnerActivity), typeof(ModelItem), typeof(DatePickerOpenButtonControl));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(DateTime), typeof(DatePickerOpenButtonControl));

        public DatePickerOpenButtonControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The expression holds the contents of the dialog
        /// </summary>
        public ModelItem? Expression
        {
            get => (ModelItem?)GetValue(ExpressionProperty);
            set => SetValue(ExpressionProperty, value);
        }

        public ModelItem? OwnerActivity
        {
            get => (ModelItem?)GetValue(OwnerActivityProperty);
            set => SetValue(OwnerActivityProperty, value);
        }

        public DateTime Minimum
        {
            get => (DateTime)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // OnPropertyChanged runs for every dependency property on the control, so only
            // Expression changes are handled here.
            if (e.Property.Name == nameof(Expression))
            {
                // Read value from the dialog and if it's a literal and we can parse it to PickerValue
                // Then we set it, otherwise we leave the field empty.
                var value = GetDateFromExpression(e.NewValue as ModelItem);

                if (value.HasValue)
                {
                    // DatePicker is the named element created by InitializeComponent. The
                    // null-forgiving operator relies on the constructor having run.
                    DatePicker!.Set(value.Value);
                }
            }
        }

        /// <summary>
        /// A null expression gives null at once. Otherwise the result is the literal's Value when
        /// GetCurrentValueSafe produces a Literal&lt;DateTime&gt;, and null whenever it does not.
        /// </summary>
        private static DateTime? GetDateFromExpression(ModelItem? expr)
            => (expr?.GetCurrentValueSafe<Literal<DateTime>>())?.Value;

        private void DatePickerButton_OnClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
