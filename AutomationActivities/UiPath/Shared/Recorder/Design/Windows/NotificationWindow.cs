using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using KeyboardInputEventArgs = UiPath.Shared.Recorder.Contracts.KeyboardInputEventArgs;
using Size = System.Drawing.Size;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// A notification shown over the selection: a message, a toggle when one is given and a close
    /// button when it can be canceled. It stays for its time, or until it is closed.
    /// </summary>
    internal class NotificationWindow : Window, INotificationWindow
    {
        /// <summary>
        /// Long messages wrap at a width of 480.
        /// </summary>
        private readonly TextBlock _message = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12), MaxWidth = 480 };
        /// <summary>
        /// The close button raises Cancel only; closing the window is left to whoever handles it.
        /// </summary>
        private readonly Button _close = new Button { Content = "×", Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Top };
        private readonly CheckBox _toggle = new CheckBox { Margin = new Thickness(12, 0, 12, 12), Visibility = Visibility.Collapsed };
        private NotificationToggleButton _toggleButton;

        public NotificationWindow(INotificationInfo info)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            var text = new StackPanel();
            text.Children.Add(_message);
            text.Children.Add(_toggle);
            var panel = new DockPanel();
            DockPanel.SetDock(_close, Dock.Right);
            panel.Children.Add(_close);
            panel.Children.Add(text);
            Content = panel;
            _close.Click += (s, e) => Cancel?.Invoke(this, EventArgs.Empty);
            // An undecided check box counts as false.
            _toggle.Click += (s, e) => _toggleButton?.Toggled?.Invoke(_toggle.IsChecked == true);
            MouseUp += (s, e) => WindowMouseUp?.Invoke(this, new MouseInputEventArgs(e.GetPosition(this).ToDrawingPoint(), e.ChangedButton.ToSelectionMouseButton()));
            KeyDown += (s, e) => WindowKeyDown?.Invoke(this, new KeyboardInputEventArgs(e.Key, e.KeyboardDevice.Modifiers));
            KeyUp += (s, e) => WindowKeyUp?.Invoke(this, new KeyboardInputEventArgs(e.Key, e.KeyboardDevice.Modifiers));
            // The size is truncated to whole units.
            SizeChanged += (s, e) => WindowSizeChanged?.Invoke(this, new Size((int)e.NewSize.Width, (int)e.NewSize.Height));

            // The properties are applied after the handlers are attached and the parts are built.
            Message = info.Message;
            Type = info.NotificationType;
            IsCancelable = info.IsCancelable;
            IsPersistent = info.IsPersistent;
            ToggleButton = info.ToggleButton;
        }

        public event EventHandler<MouseInputEventArgs> WindowMouseUp;

        public event EventHandler<KeyboardInputEventArgs> WindowKeyDown;

        public event EventHandler<KeyboardInputEventArgs> WindowKeyUp;

        public event EventHandler<Size> WindowSizeChanged;

        public event EventHandler Cancel;

        public string Message
        {
            get => _message.Text;
            set => _message.Text = value;
        }

        public NotificationType Type { get; set; }

        public bool IsCancelable
        {
            get => _close.Visibility == Visibility.Visible;
            set => _close.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        public bool IsPersistent { get; set; }

        public NotificationToggleButton ToggleButton
        {
            get => _toggleButton;
            set
            {
                _toggleButton = value;
                // A null toggle hides the check box.
                _toggle.Visibility = value == null ? Visibility.Collapsed : Visibility.Visible;
                _toggle.Content = value?.Text;
                _toggle.IsChecked = value?.IsChecked;
            }
        }

        /// <summary>
        /// Shows the notification and returns when it is closed: after the timeout in milliseconds
        /// (none when 0), when it is closed, or when the token is canceled.
        /// </summary>
        public async Task ShowAsync(int timeout, CancellationToken token)
        {
            var closed = new TaskCompletionSource<bool>();
            // The handler is attached before Show, so a close can never be missed.
            Closed += (s, e) => closed.TrySetResult(true);
            Show();
            // The token completes the wait with false. Disposing the registration after the wait
            // makes a later cancel do nothing.
            using (token.Register(() => closed.TrySetResult(false)))
            {
                // A timeout of 0 or less waits only for the close or the token.
                var waits = timeout > 0 ? new[] { closed.Task, Task.Delay(timeout) } : new Task[] { closed.Task };
                await Task.WhenAny(waits);
            }

            // After a timeout the task is still open, and after a cancel it holds false; in both
            // cases the window is still shown and is closed here. A user close holds true and is
            // not closed twice.
            if (!closed.Task.IsCompleted || closed.Task.Result == false)
            {
                Close();
            }
        }
    }
}
