/*
 * Wraps WPF windows and Studio's main window for designer code. Positioning, z-order, minimize,
 * maximize and restore calls each resolve a window's Win32 handle and pass it to the Win32
 * service. Every message box goes through one ShowInternal that runs on the dispatcher, gives the
 * application main window as owner and raises MessageShown and MessageHidden around the call. A
 * static constructor sets up the shared message box resources once per process, and a static
 * dictionary keeps "do not show again" choices for all instances. Main-window calls are passed on
 * to the Studio window service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Design.Windows;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    using Shared = UiPath.Shared;

    internal class WindowService : IWindowService
    {
        private readonly IStudioWindowService _studioWindowService;
        private readonly Shared.Activities.Design.Contracts.IDispatcherService _dispatcherService;
        private readonly IWin32Service _win32Service;
        private readonly IMessageBoxService _messageBoxService;

        /// <summary>
        /// Shared by every instance and kept for the life of the process; an option missing from
        /// the map counts as not suppressed.
        /// </summary>
        private static readonly Dictionary<DoNotShowAgainOption, bool> DoNotShowAgainOptions = new Dictionary<DoNotShowAgainOption, bool>();

        static WindowService()
        {
            // Runs once, before the type is first used. The resource manager is set outside the
            // try, so only failures in the theme dictionary or chrome setup are caught and traced,
            // and the message box then runs without them.
            Shared.Activities.Design.MessageBoxEx.ResourceManager = Properties.UiPath_UIAutomationNext.ResourceManager;
            try
            {
                // The pack URI is built from the running assembly's name, so the theme file is
                // looked up in this assembly's resources.
                Shared.Activities.Design.Windows.MessageBoxEx.ResourceDictionary = new ResourceDictionary { Source = new Uri("pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/themes/CommonResources.xaml") };
                InitActiPro();
            }
            catch (Exception exception)
            {
                exception.Trace();
            }
        }

        public WindowService(IStudioWindowService studioWindowService, Shared.Activities.Design.Contracts.IDispatcherService dispatcherService, IWin32Service win32Service, IMessageBoxService messageBoxService)
        {
            _studioWindowService = studioWindowService;
            _dispatcherService = dispatcherService;
            _win32Service = win32Service;
            _messageBoxService = messageBoxService;
        }

        public event EventHandler MessageShown;

        public event EventHandler MessageHidden;

        /// <summary>
        /// The handle methods below share one rule: WindowInteropHelper.Handle is IntPtr.Zero until
        /// the native window exists, for example before the window is first shown. In that case
        /// they do nothing or return false.
        /// </summary>
        public void HideWindow(Window window)
        {
            var windowHwnd = new WindowInteropHelper(window).Handle;
            if (windowHwnd == IntPtr.Zero)
            {
                return;
            }

            // Hiding is done by minimizing the native window, not by changing WPF visibility.
            _win32Service.MinimizeWindow(windowHwnd);
        }

        public void Maximize(Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return;
            }

            _win32Service.MaximizeWindow(interopHelper.Handle);
        }

        public void Restore(Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return;
            }

            _win32Service.RestoreWindow(interopHelper.Handle);
        }

        public void SetTop(Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return;
            }

            _win32Service.SetTop(interopHelper.Handle);
        }

        public void SetTopMost(Window window, bool enable)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return;
            }

            _win32Service.SetTopMost(interopHelper.Handle, enable);
        }

        public void SetBottom(Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return;
            }

            _win32Service.SetBottom(interopHelper.Handle);
        }

        public bool IsInForeground(Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return false;
            }

            // True only when this exact handle is the foreground window.
            return (IntPtr)_win32Service.GetForegroundWindow() == interopHelper.Handle;
        }

        public bool HasHandle(Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            return interopHelper.Handle != IntPtr.Zero;
        }

        public bool SetWindowPosition(Window window, Point location)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return false;
            }

            // True reports only that a handle existed and the call was made; nothing from the
            // Win32 service is checked.
            _win32Service.SetWindowPosition(interopHelper.Handle, location);
            return true;
        }

        public bool SetWindowArea(Window window, Point location, Size? windowSize)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return false;
            }

            // Without an explicit size, the WPF Width and Height are used. NaN (Auto) counts as 0,
            // fractions are truncated and each side is at least 100, so Width NaN with Height
            // 250.7 gives 100 by 250.
            Size size;
            if (windowSize != null)
            {
                size = (Size)windowSize;
            }
            else
            {
                var width = double.IsNaN(window.Width) ? 0 : (int)window.Width;
                var height = double.IsNaN(window.Height) ? 0 : (int)window.Height;
                width = Math.Max(100, width);
                height = Math.Max(100, height);
                size = new Size(width, height);
            }

            // The location becomes the top-left corner of the rectangle.
            var area = new Rectangle(location, size);
            _win32Service.SetWindowArea(interopHelper.Handle, area);
            return true;
        }

        public Rectangle? GetOwnerWindowArea(Window window)
        {
            try
            {
                var interopHelper = new WindowInteropHelper(window);
                // The owner handle is zero when the window has no owner window.
                if (interopHelper.Owner == IntPtr.Zero)
                {
                    return null;
                }

                return _win32Service.GetWindowArea(interopHelper.Owner);
            }
            catch (Exception e)
            {
                e.Trace();
                return null;
            }
        }

        public bool CenterWindowToOwner(Window window)
        {
            try
            {
                var interopHelper = new WindowInteropHelper(window);
                // Both handles are needed. The owner test is repeated inside GetOwnerWindowArea,
                // which also gives null when the Win32 call throws.
                if (interopHelper.Owner == IntPtr.Zero || interopHelper.Handle == IntPtr.Zero)
                {
                    return false;
                }

                var ownerArea = GetOwnerWindowArea(window);
                if (ownerArea == null)
                {
                    return false;
                }

                var area = ownerArea.Value;
                // Uses the explicit size, or ActualWidth/ActualHeight when the size is Auto. For
                // an owner of 1000 by 800 and a window of 400 by 300, diffx is 300 and diffy is
                // 250. Inflate(-300, -250) moves the corner in by those amounts and shrinks each
                // side by twice them, giving a centred 400 by 300 rectangle. A window larger than
                // the owner gets 0 and takes the owner's whole area, and odd differences round
                // down.
                var diffx = Math.Max(0, area.Width - (int)(double.IsNaN(window.Width) ? window.ActualWidth : window.Width)) / 2;
                var diffy = Math.Max(0, area.Height - (int)(double.IsNaN(window.Height) ? window.ActualHeight : window.Height)) / 2;
                area.Inflate(-diffx, -diffy);

                // Set to Manual so WPF does not apply its own startup placement over the area set
                // next.
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                _win32Service.SetWindowArea(interopHelper.Handle, area);
                return true;
            }
            catch (Exception exception)
            {
                exception.Trace();
                return false;
            }
        }

        public bool IsMaximized(Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            if (interopHelper.Handle == IntPtr.Zero)
            {
                return false;
            }

            return _win32Service.IsMaximized(interopHelper.Handle);
        }

        /// <summary>
        /// The info, warning and error helpers fill in a default localized caption when title is
        /// null and show a single OK button.
        /// </summary>
        public void ShowInfo(string message, string title = null)
        {
            ShowInternal(message, title ?? Properties.UiPath_UIAutomationNext.MessageBoxTitleInfo, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void ShowWarning(string message, string title = null)
        {
            ShowInternal(message, title ?? Properties.UiPath_UIAutomationNext.MessageBoxTitleWarning, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Same as ShowWarning, but lets the caller choose whether the text can be copied to the
        /// clipboard, and uses the Warning icon.
        /// </summary>
        public void ShowWarning(string message, string title, bool enableCopyToClipboard)
        {
            var settings = new MessageSettings
            {
                Caption = title ?? Properties.UiPath_UIAutomationNext.MessageBoxTitleWarning,
                Message = message,
                Icon = MessageBoxImage.Warning,
                EnableCopyToClipboard = enableCopyToClipboard,
            };

            ShowInternal((IMessageSettings)settings);
        }

        /// <summary>
        /// A warning the user can suppress. Once the check box is ticked, later calls with the same
        /// option return without showing anything for the rest of the process.
        /// </summary>
        public void ShowWarning(string message, DoNotShowAgainOption doNotShowAgainOption, string title = null)
        {
            ShowInternal(message, doNotShowAgainOption, title, Properties.UiPath_UIAutomationNext.MessageBoxTitleWarning);
        }

        public void ShowError(string message, string title = null)
        {
            ShowInternal(message, title ?? Properties.UiPath_UIAutomationNext.MessageBoxTitleError, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowException(Exception ex, string title = null)
        {
            // ToString includes the exception type, message, inner exceptions and stack trace, and
            // copying is enabled so these details can be pasted.
            ShowException(ex.ToString(), title);
        }

        public void ShowException(string message, string title = null)
        {
            var settings = new MessageSettings
            {
                Caption = title ?? Properties.UiPath_UIAutomationNext.MessageBoxTitleException,
                Icon = MessageBoxImage.Error,
                Message = message,
                EnableCopyToClipboard = true,
            };

            ShowInternal((IMessageSettings)settings);
        }

        public bool ShowQuestion(string message, string title = null, string[] buttonLabels = null)
        {
            // True only for Yes; No, closing the box or any other result gives false. Any
            // buttonLabels given replace the default button captions.
            return ShowInternal(
                message,
                title ?? Properties.UiPath_UIAutomationNext.QuestionCaption,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                buttonLabels) == MessageBoxResult.Yes;
        }

        public MessageBoxResult ShowQuestionWithCancel(string message, string title = null, string[] buttonLabels = null)
        {
            return ShowInternal(
                message,
                title ?? Properties.UiPath_UIAutomationNext.QuestionCaption,
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question,
                buttonLabels);
        }

        public MessageBoxResult Show(IMessageSettings messageSettings)
        {
            return ShowInternal(messageSettings);
        }

        /// <summary>
        /// The labels are listed in Yes, No, Cancel order to match YesNoCancel, and the caller
        /// reads the returned MessageBoxResult.
        /// </summary>
        public MessageBoxResult ShowSaveChangesQuestion(string message = null, string title = null)
        {
            var settings = new MessageSettings
            {
                Message = message ?? Properties.UiPath_UIAutomationNext.SaveChangesConfirmationDialogMessage,
                Caption = title ?? Properties.UiPath_UIAutomationNext.QuestionCaption,
                Buttons = MessageBoxButton.YesNoCancel,
                ButtonLabels = new[]
                {
                    Properties.UiPath_UIAutomationNext.Save,
                    Properties.UiPath_UIAutomationNext.DoNotSave,
                    Properties.UiPath_UIAutomationNext.Cancel,
                },
                Icon = MessageBoxImage.Question,
                KeyHandlingMode = KeyHandlingMode.Up,
            };

            // Show goes through ShowInternal, so the owner defaulting and the shown and hidden
            // events still apply.
            return Show(settings);
        }

        public IntPtr GetMainWindowHandle()
        {
            return _studioWindowService.GetMainWindowHandle();
        }

        public bool HideMainWindow()
        {
            return _studioWindowService.Minimize();
        }

        public void RestoreMainWindow()
        {
            _studioWindowService.Restore();
        }

        public void SetOwner(Window window)
        {
            _studioWindowService.SetOwner(window);
        }

        public System.Drawing.Point GetCursorPosition()
        {
            // Returns the mouse position in screen coordinates from Windows Forms, independent of
            // any WPF window.
            return System.Windows.Forms.Control.MousePosition;
        }

        private void ShowInternal(string message, DoNotShowAgainOption doNotShowAgainOption,string title, string messageBoxTitleWarning)
        {
            // The suppression check runs before dispatching. The choice is recorded inside the
            // dispatched call, after the box closes, when CheckOptions.Value holds the check box
            // state.
            DoNotShowAgainOptions.TryGetValue(doNotShowAgainOption, out var doNotShowAgain);

            if (doNotShowAgain)
            {
                return;
            }

            var messageSettings = new MessageSettings
            {
                Message = message,
                Caption = title ?? messageBoxTitleWarning,
                Buttons = MessageBoxButton.OK,
                CheckOptions =
                {
                    Enable = true,
                    Text = Properties.UiPath_UIAutomationNext.DoNotShowAgain,
                    Tooltip = Properties.UiPath_UIAutomationNext.DoNotShowAgainDescription
                },
            };

            _dispatcherService.Invoke(() =>
            {
                Show(messageSettings);
                // A false value is stored too, and it keeps the warning showing next time.
                DoNotShowAgainOptions[doNotShowAgainOption] = messageSettings.CheckOptions.Value;
            });
        }

        private MessageBoxResult ShowInternal(IMessageSettings settings)
        {
            // The dispatcher service runs the body and hands its MessageBoxResult back to the
            // caller.
            return _dispatcherService.Invoke(() =>
            {
                // An owner is filled in only when none is set and the settings object is the
                // concrete MessageSettings type; other IMessageSettings implementations are passed
                // on unchanged.
                if (settings.Owner == null)
                {
                    var mainWindow = Application.Current?.MainWindow;
                    if (mainWindow != null)
                    {
                        if (settings is MessageSettings messageSettings)
                        {
                            messageSettings.Owner = mainWindow;
                        }
                    }
                }

                // Listeners are notified right before and right after the message box service
                // call.
                MessageShown?.Invoke(this, EventArgs.Empty);
                var msgResult = _messageBoxService.Show(settings);
                MessageHidden?.Invoke(this, EventArgs.Empty);
                return msgResult;
            });
        }

        private MessageBoxResult ShowInternal(string message, string title, MessageBoxButton button, MessageBoxImage icon, string[] buttonLabels = null)
        {
            // A null message or title falls back to the save-changes text and the question
            // caption; the public callers above usually supply their own caption first.
            return ShowInternal(new MessageSettings()
            {
                Message = message ?? Properties.UiPath_UIAutomationNext.SaveChangesConfirmationDialogMessage,
                Caption = title ?? Properties.UiPath_UIAutomationNext.QuestionCaption,
                Buttons = button,
                Icon = icon,
                ButtonLabels = buttonLabels
            });
        }

        /// <summary>
        /// Kept as a separate non-inlined method so the Actipro WindowChrome type is resolved only
        /// when this method is compiled at call time. That happens inside the static constructor's
        /// try, where a load failure is caught and traced.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InitActiPro()
        {
            Shared.Activities.Design.Windows.MessageBoxEx.WindowChromeType = typeof(ActiproSoftware.Windows.Themes.WindowChrome);
        }
    }
}
