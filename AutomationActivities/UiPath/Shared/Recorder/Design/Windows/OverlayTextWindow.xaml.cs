/*
 * A WPF window that shows a text message and reports its rendered size. Text reads and writes the
 * message text block directly. EnsureHandle creates the native handle without showing the window.
 * Every render size change is raised as WindowSizeChanged in whole units.
 */
using System;
using System.Drawing;

using UiPath.Shared.Recorder.Design.Windows.Contracts;

using System.Windows;
using System.Windows.Interop;

using Size = System.Drawing.Size;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// Interaction logic for OverlayTextWindow.xaml
    /// </summary>
    internal sealed partial class OverlayTextWindow : IOverlayTextWindow
    {
        public OverlayTextWindow()
        {
            InitializeComponent();
        }

        public event EventHandler<Size> WindowSizeChanged;

        public string Text
        {
            get { return MessageTextBlock.Text; }
            set { MessageTextBlock.Text = value; }
        }

        public void EnsureHandle()
        {
            var helper = new WindowInteropHelper(this);
            helper.EnsureHandle();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The casts truncate, so a width of 120.7 becomes 120.
            Size newSize = new Size((int)sizeInfo.NewSize.Width, (int)sizeInfo.NewSize.Height);

            WindowSizeChanged?.Invoke(this, newSize);
        }
    }
}
