/*
 * Wraps a helper control view model for display in a floating helper window and routes keyboard
 * and mouse input either to the window's own buttons or to the wrapped control. Help is offered
 * only when the wrapped view model also implements IHelpProvider; then F1 or HelpCommand raises
 * HelpRequested with its link. A left-button press sets a down flag and marks a drag when it lands
 * on the title bar away from the window's own buttons; the matching release either ends the drag
 * or forwards a click. Window must be set before mouse or resize calls, since they dereference it.
 */
using System;
using System.Windows.Input;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    internal class HelperWindowViewModel : BaseViewModel, IHelperWindowViewModel
    {
        #region Constructors
        public HelperWindowViewModel(IHelperControlViewModel viewModel)
        {
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            // The `as` cast gives null when the control offers no help, and IsHelpSupported and
            // HelpTooltip both key off that null.
            _helpProvider = viewModel as IHelpProvider;

            // HelpCommand stays null without help support, which is why KeyPress checks
            // IsHelpSupported before executing it.
            HelpCommand = IsHelpSupported ? new Command(Help) : null;
        }
        #endregion Constructors

        #region Events

        public event EventHandler MouseEnter;
        public event EventHandler<WindowSizeChangedEventArgs> SizeChanged;
        public event EventHandler<HelpRequestedEventArgs> HelpRequested;

        #endregion Events

        #region IHelperWindowViewModel: Implementation

        public IHelperWindow Window { get; set; }
        public bool IsDragging { get; set; }

        public ICommand HelpCommand { get; }

        public ISelectionControl Content => _viewModel.Control;
        public bool IsHelpSupported => _helpProvider != null;
        public string HelpTooltip => IsHelpSupported ? _helpProvider.Tooltip : null;
        public bool IsSimulated => _viewModel.IsSimulated;

        public void KeyPress(KeyboardInputEventArgs args)
        {
            // When help is supported, F1 is consumed here and never reaches the wrapped control;
            // otherwise F1 passes through like any other key.
            if (IsHelpSupported && args.Key == System.Windows.Input.Key.F1)
            {
                HelpCommand.Execute(null);
                return;
            }

            _viewModel.KeyPress(args);
        }

        public void KeyPressNonInteractive(KeyboardInputEventArgs args) => _viewModel.KeyPressNonInteractive(args);

        public void OnMouseEnter() => MouseEnter?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The sender is the window, not this view model.
        /// </summary>
        public void OnSizeChanged(System.Drawing.SizeF size) => SizeChanged?.Invoke(Window, new WindowSizeChangedEventArgs(size));

        public void MouseDown(MouseInputEventArgs args, bool isOnTitleBar)
        {
            // Non-left buttons return early and leave args unhandled.
            if (args.MouseButton != Enums.MouseButton.Left)
            {
                return;
            }

            _isMouseDown = true;
            // A press on one of the window's own buttons inside the title bar is kept as a click,
            // not a drag start.
            if (isOnTitleBar && !Window.IsOwnButtonHovered())
            {
                IsDragging = true;
            }

            args.Handled = true;
        }

        public void MouseMove(MouseMoveEventArgs args) { }

        public void MouseUp(MouseInputEventArgs args)
        {
            // A release with no matching left press here is ignored, so a press that began
            // elsewhere never produces a click.
            if (!_isMouseDown || args.MouseButton != Enums.MouseButton.Left)
            {
                return;
            }

            _isMouseDown = false;
            // A release that ends a drag is not forwarded as a click.
            if (IsDragging)
            {
                IsDragging = false;
            }
            else
            {
                ForwardClick(args);
            }

            args.Handled = true;
        }

        public void RequestResize(HelperSizeChangedEventArgs args)
        {
            // LeftOffset is treated as a running total, so only its change since the last call
            // moves the window: with _leftOffset 0 and args.LeftOffset 20, offset is -20 and Left
            // grows by 20; a repeat call with 20 moves nothing. WidthOffset, by contrast, is added
            // on every call.
            double offset = _leftOffset - args.LeftOffset;
            _leftOffset = args.LeftOffset;
            Window.Left -= offset;
            Window.Width += args.WidthOffset;
        }

        #endregion IHelperWindowViewModel: Implementation

        #region Helpers

        private void Help()
        {
            // A blank or whitespace link raises no event.
            if (IsHelpSupported && !string.IsNullOrWhiteSpace(_helpProvider.HelpLink))
            {
                HelpRequested?.Invoke(this, new HelpRequestedEventArgs(_helpProvider.HelpLink));
            }
        }

        private void ForwardClick(MouseInputEventArgs args)
        {
            // Clicks over the window's own button go to the window; all others go to the wrapped
            // control.
            if (Window.IsOwnButtonHovered())
            {
                Window.Click(args);
            }
            else
            {
                _viewModel.MouseClick(args);
            }
        }
        #endregion Helpers

        #region Declarations

        private readonly IHelperControlViewModel _viewModel;
        private readonly IHelpProvider _helpProvider;

        private bool _isMouseDown;
        /// <summary>
        /// Last left offset applied by RequestResize, starting at 0.
        /// </summary>
        private double _leftOffset;

        #endregion Declarations
    }
}
