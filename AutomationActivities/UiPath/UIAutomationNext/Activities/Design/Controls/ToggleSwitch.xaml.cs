/*
 * Code-behind for a toggle switch whose look lives in XAML. It registers the text, tooltip,
 * command and state properties the template binds to, with defaults of "Yes", "No", unchecked,
 * enabled and auto-apply on. Its only logic turns the Space key into a Command call with the
 * toggled value.
 */
using System.Windows;
using System.Windows.Input;

namespace UiPath.UIAutomationNext.Activities.Design.Controls
{
    /// <summary>
    /// Interaction logic for ToggleSwitch.xaml
    /// </summary>
    public partial class ToggleSwitch
    {
        public ToggleSwitch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default texts are fixed English strings and apply until a caller sets CheckedText or
        /// UncheckedText.
        /// </summary>
        public static readonly DependencyProperty CheckedTextProperty = DependencyProperty.Register(nameof(CheckedText), typeof(string), typeof(ToggleSwitch), new PropertyMetadata("Yes"));

        public static readonly DependencyProperty UncheckedTextProperty = DependencyProperty.Register(nameof(UncheckedText), typeof(string), typeof(ToggleSwitch), new PropertyMetadata("No"));

        public static readonly DependencyProperty TooltipProperty = DependencyProperty.Register(nameof(Tooltip), typeof(string), typeof(ToggleSwitch));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ToggleSwitch));

        /// <summary>
        /// Registered with plain PropertyMetadata and no callback, so a binding to IsChecked is
        /// one-way unless its mode is set, and no code here reacts when it changes.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(ToggleSwitch), new PropertyMetadata(false));

        public static readonly DependencyProperty IsControlEnabledProperty = DependencyProperty.Register(nameof(IsControlEnabled), typeof(bool), typeof(ToggleSwitch), new PropertyMetadata(true));

        /// <summary>
        /// Defaults to true; nothing in this code-behind reads it.
        /// </summary>
        public static readonly DependencyProperty AutoApplyChangesProperty = DependencyProperty.Register(nameof(AutoApplyChanges), typeof(bool), typeof(ToggleSwitch), new PropertyMetadata(true));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public string CheckedText
        {
            get { return (string)GetValue(CheckedTextProperty); }
            set { SetValue(CheckedTextProperty, value); }
        }

        public string UncheckedText
        {
            get { return (string)GetValue(UncheckedTextProperty); }
            set { SetValue(UncheckedTextProperty, value); }
        }

        public string Tooltip
        {
            get { return (string)GetValue(TooltipProperty); }
            set { SetValue(TooltipProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public bool IsControlEnabled
        {
            get { return (bool)GetValue(IsControlEnabledProperty); }
            set { SetValue(IsControlEnabledProperty, value); }
        }

        public bool AutoApplyChanges
        {
            get { return (bool)GetValue(AutoApplyChangesProperty); }
            set { SetValue(AutoApplyChangesProperty, value); }
        }

        /// <summary>
        /// Space is handled here, so the inner ToggleButton does not toggle on Space and Command
        /// receives the toggled IsChecked. A mouse click toggles first and passes the new value
        /// through CommandParameter. From the same state the two paths therefore pass the same
        /// value. The command runs without a CanExecute check.
        /// </summary>
        protected void ToggleSwitchPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // IsChecked is not written here. With IsChecked false, Command receives true, and
                // the switch changes only if the command or a binding updates IsChecked. With no
                // Command, Space does nothing but is still marked handled.
                Command?.Execute(!IsChecked);
                e.Handled = true;
            }
        }
    }
}
