/*
 * Switches a window from content-based sizing to manual sizing while an expression text box is
 * focused, then restores the saved mode after focus leaves. The focus and lost-focus handlers
 * share the saved-mode field. If the box changes size while the window is manual, the behavior
 * detaches for good, which stops both focus hooks.
 */
using System.Activities.Presentation.View;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using UiPath.Shared.Recorder.Design.Extensions;

namespace UiPath.Core.Activities.Design.Behaviors
{
    public class DisableAutoResizeWhileEditingBehavior
    {
        private readonly ExpressionTextBox _textBox;
        /// <summary>
        /// Holds the window's sizing mode from before editing; null means there is nothing to
        /// restore.
        /// </summary>
        private SizeToContent? _sizeModeToRestore;

        public DisableAutoResizeWhileEditingBehavior(ExpressionTextBox textBox)
        {
            _textBox = textBox;
            // Hooks up at construction, so callers need Attach only after a Detach.
            Attach();
        }

        public bool IsAttached { get; private set; }

        public void Attach()
        {
            // The guard keeps repeated calls from adding the handlers twice.
            if (IsAttached)
                return;

            IsAttached = true;
            _textBox.PreviewGotKeyboardFocus += OnEditorGotFocus;
            _textBox.EditorLostLogicalFocus += OnEditorLostFocus;
            _textBox.SizeChanged += OnSizeChanged;
        }

        public void Detach()
        {
            if (!IsAttached)
                return;

            IsAttached = false;
            _textBox.PreviewGotKeyboardFocus -= OnEditorGotFocus;
            _textBox.EditorLostLogicalFocus -= OnEditorLostFocus;
            _textBox.SizeChanged -= OnSizeChanged;
        }

        private void OnEditorGotFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (_textBox.Expression == null)
                return;

            var parent = _textBox.GetParent<System.Windows.Window>();

            if (parent is { SizeToContent: not SizeToContent.Manual })
            {
                _sizeModeToRestore = parent.SizeToContent;
                // SizeChanged is unhooked around the switch so its handler does not respond to the
                // window's own change to manual.
                _textBox.SizeChanged -= OnSizeChanged;
                parent.SizeToContent = SizeToContent.Manual;
                _textBox.SizeChanged += OnSizeChanged;
            }
        }

        private void OnEditorLostFocus(object sender, RoutedEventArgs e)
        {
            // Restoring waits for ContextIdle, after pending dispatcher work of higher priority.
            _textBox.Dispatcher.BeginInvoke(() =>
            {
                // Once detached, the saved mode is left unapplied.
                if (!IsAttached) return;
                var parent = _textBox.GetParent<System.Windows.Window>();
                if (parent != null && _sizeModeToRestore.HasValue)
                {
                    parent.SizeToContent = _sizeModeToRestore.Value;
                    // Clearing it makes a later lost focus do nothing.
                    _sizeModeToRestore = null;
                }
            }, DispatcherPriority.ContextIdle);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_textBox.GetParent<System.Windows.Window>() is { SizeToContent: SizeToContent.Manual })
            {
                Detach();
            }
        }
    }
}
