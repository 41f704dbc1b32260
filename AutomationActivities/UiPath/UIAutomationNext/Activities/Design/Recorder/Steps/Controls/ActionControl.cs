/*
 * Step control that listens to keyboard preview events of whichever window currently hosts it.
 * Each time its visual parent changes, it unhooks from the old window and hooks into the new one.
 * As a result it never keeps handlers on two windows and holds none once detached. The key
 * handlers are empty hooks for subclasses to override.
 */
using System.Windows;
using System.Windows.Input;

using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    internal class ActionControl : StepControl, ISelectionControl
    {
        private Window _currentWindow;

        internal ActionControl(IRecorderStep step)
            : base(step)
        {
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // This is null when the control is not inside a window; the old handlers are still
            // removed below.
            Window window = this.GetParent<Window>();

            if (_currentWindow != null)
            {
                _currentWindow.PreviewKeyUp -= OnWindowPreviewKeyUp;
                _currentWindow.PreviewKeyDown -= OnWindowPreviewKeyDown;
            }

            _currentWindow = window;

            if (_currentWindow != null)
            {
                _currentWindow.PreviewKeyUp += OnWindowPreviewKeyUp;
                _currentWindow.PreviewKeyDown += OnWindowPreviewKeyDown;
            }
        }

        protected virtual void OnWindowPreviewKeyUp(object sender, KeyEventArgs e)
        {
        }

        protected virtual void OnWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
