/*
 * A toast window that shows a message with a close button and raises its own WPF input again as
 * recorder-level events. Mouse-up, key-down and key-up become MouseInputEventArgs or
 * KeyboardInputEventArgs, with drawing-point positions. Render size changes become
 * WindowSizeChanged in truncated whole units, and the close button raises Cancel. EnsureHandle
 * creates the native handle so the window can exist before it is shown.
 */
using System;
using System.Drawing;

using UiPath.Shared.Activities.Design.Extensions;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

using UiPath.Shared.Recorder.Contracts;

using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;

using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// Interaction logic for ToastWindow.xaml
    /// </summary>
    internal partial class ToastWindow : IToastWindow
    {
        public ToastWindow()
        {
            InitializeComponent();
        }

        public event EventHandler Cancel;

        public event EventHandler<MouseInputEventArgs> WindowMouseUp;
        public event EventHandler<KeyboardInputEventArgs> WindowKeyDown;
        public event EventHandler<KeyboardInputEventArgs> WindowKeyUp;
        public event EventHandler<Size> WindowSizeChanged;

        public void EnsureHandle()
        {
            var helper = new WindowInteropHelper(this);
            helper.EnsureHandle();
        }

        public string Message
        {
            get { return TextBlock.Text; }
            set { TextBlock.Text = value; }
        }

        /// <summary>
        /// The position argument is not used. Cancel fires only when WPF reports the pointer over
        /// CloseButton, so a click routed here and a real button click both end in Cancel.
        /// </summary>
        public void MouseClick(Point position)
        {
            if (CloseButton.IsMouseOver)
            {
                Cancel?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Size newSize = new Size((int)sizeInfo.NewSize.Width, (int)sizeInfo.NewSize.Height);

            WindowSizeChanged?.Invoke(this, newSize);
        }

        private void ToastWindowOnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The position is relative to this window, not to the screen.
            WindowMouseUp?.Invoke(this, new MouseInputEventArgs(e.GetPosition(this).ToDrawingPoint(), e.ChangedButton.ToSelectionMouseButton()));
        }

        private void CloseButtonOnClick(object sender, RoutedEventArgs e)
        {
            Cancel?.Invoke(this, EventArgs.Empty);
        }

        private void ToastWindowOnKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers are read from the keyboard device when the event fires, so Ctrl or Shift
            // held with the key are carried along.
            WindowKeyDown?.Invoke(this, new KeyboardInputEventArgs(e.Key, e.KeyboardDevice.Modifiers));
        }

        private void ToastWindowOnKeyUp(object sender, KeyEventArgs e)
        {
            WindowKeyUp?.Invoke(this, new KeyboardInputEventArgs(e.Key, e.KeyboardDevice.Modifiers));
        }
    }
}
