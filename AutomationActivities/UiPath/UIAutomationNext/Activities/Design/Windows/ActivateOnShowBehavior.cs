using System;
using System.Windows;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    /// <summary>
    /// Brings a window to the foreground the first time it is shown, so a dialog opened from the
    /// designer is not left behind it.
    /// </summary>
    internal class ActivateOnShowBehavior
    {
        private Window _window;

        public void Attach(Window window)
        {
            _window = window;
            _window.ContentRendered += OnContentRendered;
        }

        private void OnContentRendered(object sender, EventArgs e)
        {
            _window.ContentRendered -= OnContentRendered;
            _window.Activate();
        }
    }
}
