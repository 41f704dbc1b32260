/*
 * A popup asks for a name and a default value and raises NameCommited at most once for each
 * opening. Open resets the fields, blocks committing and focuses the name box. Pressing Enter, or
 * clicking outside the popup, allows committing and closes it; Escape closes it with committing
 * still blocked. On close, focus moves to the refocus target. The focus-loss handlers then call
 * OnNameCommited, which raises the event only while committing is allowed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UiPath.Core.Activities.Design.Windows
{
    /// <summary>
    /// Reusable popup control that returns both the name and default value
    /// </summary>
    public partial class InputNamePopup
    {
        /// <summary>
        /// Receives keyboard focus when the popup closes. When it is null, the placement target
        /// gets focus instead.
        /// </summary>
        private System.Windows.UIElement _refocusTarget;
        private bool _isVariable;
        /// <summary>
        /// OnNameCommited clears this flag after raising the event, so several focus-loss
        /// notifications during one close produce at most one event.
        /// </summary>
        private bool _canCreate = true;

        public InputNamePopup()
        {
            InitializeComponent();
            InputPopup.PreviewMouseLeftButtonDown += InputPopup_PreviewMouseLeftButtonDown;
        }
        public event EventHandler<PlaceholderCommitEventArgs> NameCommited;
        public event EventHandler PopupClosed;

        public void Open(string defaultValue, System.Windows.UIElement placementTarget, double width, bool isVariable, System.Windows.UIElement refocusTarget = null)
        {
            InputPopup.PlacementTarget = placementTarget;
            InputPopup.Placement = PlacementMode.Relative;
            _refocusTarget = refocusTarget;
            // Committing starts blocked, so a popup closed without Enter or an outside click
            // commits nothing.
            _canCreate = false;
            _isVariable = isVariable;
            NameInput.Clear();
            DefaultValueInput.Text = defaultValue;
            // A NaN width falls back to 200.
            InputPopup.Width = double.IsNaN(width) ? 200 : width;
            InputPopup.IsOpen = true;

            Keyboard.Focus(NameInput);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            var focused = Keyboard.FocusedElement;
            // Focus moving between the two inputs is not treated as leaving the popup.
            if (Equals(focused, NameInput) || Equals(focused, DefaultValueInput))
            {
                return;
            }
            OnNameCommited(this);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            var focused = Keyboard.FocusedElement;
            if (Equals(focused, NameInput) || Equals(focused, DefaultValueInput))
            {
                return;
            }
            OnNameCommited(this);
        }

        private void Border_LostFocus(object sender, RoutedEventArgs e)
        {
            var focused = Keyboard.FocusedElement;
            if (Equals(focused, NameInput) || Equals(focused, DefaultValueInput))
            {
                return;
            }
            OnNameCommited(sender);
        }
        /// <summary>
        /// The popup is always closed here, but the event is raised only when the flag allows it.
        /// </summary>
        private void OnNameCommited(object sender)
        {
            InputPopup.IsOpen = false;
            if (!_canCreate) { return; }
            _canCreate = false;
            NameCommited?.Invoke(sender, new PlaceholderCommitEventArgs(NameInput.Text, DefaultValueInput.Text, _isVariable));
        }

        /// <summary>
        /// Escape and Enter both only close the popup. The flag decides whether the focus-loss
        /// commit that follows raises NameCommited.
        /// </summary>
        private void NameInput_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    _canCreate = false;
                    InputPopup.IsOpen = false;
                    break;
                case Key.Enter:
                    _canCreate = true;
                    InputPopup.IsOpen = false;
                    break;
            }
        }

        private void InputPopup_Closed(object sender, EventArgs e)
        {
            // Focus leaves the inputs here, which lets the focus-loss handlers run the commit.
            Keyboard.Focus(_refocusTarget ?? InputPopup.PlacementTarget);
            PopupClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A click outside the popup accepts the entry, like Enter, and is marked handled so it
        /// goes no further.
        /// </summary>
        private void InputPopup_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (InputPopup.IsMouseOver)
            {
                return;
            }
            _canCreate = true;
            InputPopup.IsOpen = false;
            e.Handled = true;
        }

        private void InputNamePopup_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the handler that the constructor attached.
            InputPopup.PreviewMouseLeftButtonDown -= InputPopup_PreviewMouseLeftButtonDown;
        }
    }

    public class PlaceholderCommitEventArgs : EventArgs
    {
        internal PlaceholderCommitEventArgs(string name, string defaultValue, bool isVariable)
        {
            // Both texts are trimmed, so "  total " becomes "total".
            Name = name.Trim();
            DefaultValue = defaultValue.Trim();
            IsVariable = isVariable;
        }
        public string Name { get; }

        public string DefaultValue { get; }

        public bool IsVariable { get; }
    }
}
