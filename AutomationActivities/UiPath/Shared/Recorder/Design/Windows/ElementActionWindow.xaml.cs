/*
 * A WPF window that hosts selection content bound to its view model. The constructor assigns
 * itself to the view model before InitializeComponent. When an Actipro chrome is attached, it
 * hides the close, maximize and minimize buttons. It forwards every size change to the view model
 * as a float size. EnsureHandle creates the native handle without showing the window.
 */
using ActiproSoftware.Windows.Themes;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;


namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// Interaction logic for ElementActionWindow.xaml
    /// </summary>
    internal partial class ElementActionWindow : IWindow
    {
        public ElementActionWindow(IElementActionWindowViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            viewModel.Window = this;
            DataContext = viewModel;

            InitializeComponent();

            // GetChrome returns null when no chrome is attached, and the button settings are then
            // skipped.
            var chrome = WindowChrome.GetChrome(this);
            if (chrome != null)
            {
                chrome.HasCloseButton = false;
                chrome.HasMaximizeButton = false;
                chrome.HasMinimizeButton = false;
            }

            SizeChanged += (s, ev) =>
            viewModel.OnSizeChanged(new SizeF((float)ev.NewSize.Width, (float)ev.NewSize.Height));
        }

        public void EnsureHandle()
        {
            var helper = new WindowInteropHelper(this);
            helper.EnsureHandle();
        }
    }
}
