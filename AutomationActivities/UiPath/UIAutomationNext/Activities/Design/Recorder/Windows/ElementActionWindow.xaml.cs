/*
 * Hosts the element action view model in a ribbon window without title-bar buttons. It exposes the
 * WPF window to the shared IWindow contract through explicit interface members that forward
 * straight to the window's own members.
 */
using System;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Windows
{
    /// <summary>
    /// Interaction logic for ElementActionWindow.xaml
    /// </summary>
    internal partial class ElementActionWindow : RibbonWindow, IWindow
    {
        public ElementActionWindow(IElementActionWindowViewModel viewModel)
        {
            viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            // The window reference and DataContext are set before InitializeComponent, so bindings
            // in the markup see the view model as soon as it loads.
            viewModel.Window = this;
            DataContext = viewModel;

            InitializeComponent();

            // The chrome can be absent, in which case the buttons stay as they are. When it
            // exists, the close, minimize and maximize buttons are all removed.
            var chrome = WindowChrome.GetChrome(this);
            if (chrome != null)
            {
                chrome.HasCloseButton = false;
                chrome.HasMaximizeButton = false;
                chrome.HasMinimizeButton = false;
            }

            // Every size change is passed to the view model, converted from WPF doubles to a float
            // SizeF.
            SizeChanged += (s, ev) => viewModel.OnSizeChanged(new System.Drawing.SizeF((float)ev.NewSize.Width, (float)ev.NewSize.Height));
        }

        void IWindow.Show() => Show();
        void IWindow.Hide() => Hide();
        bool IWindow.Activate() => Activate();
        void IWindow.Close() => Close();

        /// <summary>
        /// The add and remove accessors attach straight to the WPF events, so a handler removed
        /// through the interface is the same one that was added.
        /// </summary>
        event EventHandler IWindow.SourceInitialized
        {
            add { SourceInitialized += value; }
            remove { SourceInitialized -= value; }
        }

        event EventHandler IWindow.LocationChanged
        {
            add { LocationChanged += value; }
            remove { LocationChanged -= value; }
        }

        event EventHandler IWindow.Closed
        {
            add { Closed += value; }
            remove { Closed -= value; }
        }

        bool IWindow.Topmost { get => Topmost; set => Topmost = value; }

        double IWindow.Left { get => Left; set => Left = value; }
        double IWindow.Top { get => Top; set => Top = value; }
        double IWindow.Width { get => Width; set => Width = value; }
        double IWindow.Height { get => Height; set => Height = value; }
        double IWindow.ActualWidth => ActualWidth;
        double IWindow.ActualHeight => ActualHeight;
        bool IWindow.IsVisible => IsVisible;
    }
}
