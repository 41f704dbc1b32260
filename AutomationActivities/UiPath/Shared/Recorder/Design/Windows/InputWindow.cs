using System;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Enums;
using KeyboardInputEventArgs = UiPath.Shared.Recorder.Contracts.KeyboardInputEventArgs;
using MouseButtons = UiPath.Shared.Recorder.Enums.MouseButtons;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// A window that passes its keyboard and mouse input on as the recorder's input events, with
    /// mouse positions in the window's own coordinates.
    /// </summary>
    internal class InputWindow : Window, IInputHandlerWindow
    {
        public InputWindow()
        {
            // Preview events reach the window before its children, so handlers see input even when
            // a child handles it.
            PreviewKeyDown += (s, e) => Raise(_keyDown, e);
            PreviewKeyUp += (s, e) => Raise(_keyUp, e);
            // A move reports every button held down; down and up report only the button that
            // changed.
            PreviewMouseMove += (s, e) => _mouseMove?.Invoke(this, new MouseMoveEventArgs(e.GetPosition(this).ToDrawingPoint(), Buttons(e)));
            PreviewMouseDown += (s, e) => _mouseDown?.Invoke(this, new MouseInputEventArgs(e.GetPosition(this).ToDrawingPoint(), e.ChangedButton.ToSelectionMouseButton()));
            PreviewMouseUp += (s, e) => _mouseUp?.Invoke(this, new MouseInputEventArgs(e.GetPosition(this).ToDrawingPoint(), e.ChangedButton.ToSelectionMouseButton()));
            // These are the WPF events of Window; the interface events of the same names are the
            // private ones below.
            base.MouseEnter += (s, e) => _mouseEnter?.Invoke(this, EventArgs.Empty);
            base.MouseLeave += (s, e) => _mouseLeave?.Invoke(this, EventArgs.Empty);
            base.SizeChanged += (s, e) => _sizeChanged?.Invoke(this, new WindowSizeChangedEventArgs(new SizeF((float)e.NewSize.Width, (float)e.NewSize.Height)));
        }

        /// <summary>
        /// The interface events are implemented explicitly on these, so Window's own events keep
        /// their meaning.
        /// </summary>
        private event EventHandler<KeyboardInputEventArgs> _keyDown;
        private event EventHandler<KeyboardInputEventArgs> _keyUp;
        private event EventHandler<MouseMoveEventArgs> _mouseMove;
        private event EventHandler<MouseInputEventArgs> _mouseDown;
        private event EventHandler<MouseInputEventArgs> _mouseUp;
        private event EventHandler _mouseEnter;
        private event EventHandler _mouseLeave;
        private event EventHandler<WindowSizeChangedEventArgs> _sizeChanged;

        event EventHandler<KeyboardInputEventArgs> IInputHandlerWindow.KeyDown { add => _keyDown += value; remove => _keyDown -= value; }

        event EventHandler<KeyboardInputEventArgs> IInputHandlerWindow.KeyUp { add => _keyUp += value; remove => _keyUp -= value; }

        event EventHandler<MouseMoveEventArgs> IInputHandlerWindow.MouseMove { add => _mouseMove += value; remove => _mouseMove -= value; }

        event EventHandler<MouseInputEventArgs> IInputHandlerWindow.MouseDown { add => _mouseDown += value; remove => _mouseDown -= value; }

        event EventHandler<MouseInputEventArgs> IInputHandlerWindow.MouseUp { add => _mouseUp += value; remove => _mouseUp -= value; }

        event EventHandler IInputHandlerWindow.MouseEnter { add => _mouseEnter += value; remove => _mouseEnter -= value; }

        event EventHandler IInputHandlerWindow.MouseLeave { add => _mouseLeave += value; remove => _mouseLeave -= value; }

        event EventHandler<WindowSizeChangedEventArgs> IInputHandlerWindow.SizeChanged { add => _sizeChanged += value; remove => _sizeChanged -= value; }

        /// <summary>A key that a handler marks as handled goes no further in the window.</summary>
        private void Raise(EventHandler<KeyboardInputEventArgs> handler, KeyEventArgs e)
        {
            // WPF reports Alt combinations and F10 as Key.System with the real key in SystemKey,
            // so handlers get the real key.
            var args = new KeyboardInputEventArgs(e.Key == Key.System ? e.SystemKey : e.Key, e.KeyboardDevice.Modifiers);
            handler?.Invoke(this, args);
            // |= keeps a Handled already set by WPF; a handler can set it but never clear it.
            e.Handled |= args.Handled;
        }

        private static MouseButtons Buttons(MouseEventArgs e)
        {
            // The flags combine; None when no button is pressed.
            var buttons = MouseButtons.None;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                buttons |= MouseButtons.Left;
            }

            if (e.RightButton == MouseButtonState.Pressed)
            {
                buttons |= MouseButtons.Right;
            }

            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                buttons |= MouseButtons.Middle;
            }

            return buttons;
        }
    }
}
