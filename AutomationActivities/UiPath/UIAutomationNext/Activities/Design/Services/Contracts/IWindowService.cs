/*
 * Declares the designer's window-management and message contract. Its members handle placement,
 * z-order, owner and main-window operations on WPF Window objects. It also shows info, warning,
 * error, question and exception messages, whose results are WPF MessageBoxResult values. The
 * MessageShown and MessageHidden events let other code react around messages. A separate async
 * interface repeats the message methods with Task returns.
 */
using System;
using System.Drawing;
using System.Windows;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Contracts;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IWindowService: IService
    {
        event EventHandler MessageShown;
        event EventHandler MessageHidden;
        void Maximize(Window window);
        void HideWindow(Window window);
        /// <summary>
        /// HideMainWindow returns a bool, while its counterpart RestoreMainWindow returns nothing,
        /// so the result is the caller's only signal of what hiding did.
        /// </summary>
        bool HideMainWindow();
        void RestoreMainWindow();
        void Restore(Window window);
        void SetTop(Window window);
        /// <summary>
        /// Because enable defaults to true, SetTopMost(window) turns topmost on, and passing false
        /// is the way to turn it off.
        /// </summary>
        void SetTopMost(Window window, bool enable = true);
        void SetBottom(Window window);
        bool IsInForeground(Window window);
        bool HasHandle(Window window);
        bool SetWindowPosition(Window window, Point location);
        /// <summary>
        /// windowSize is nullable, so a caller can pass only a location, whereas SetWindowPosition
        /// accepts nothing but the location.
        /// </summary>
        bool SetWindowArea(Window window, Point location, Size? windowSize);
        /// <summary>
        /// The result is a nullable Rectangle, so callers must handle null.
        /// </summary>
        Rectangle? GetOwnerWindowArea(Window window);
        IntPtr GetMainWindowHandle();
        bool CenterWindowToOwner(Window window);
        void SetOwner(Window window);
        Point GetCursorPosition();
        bool IsMaximized(Window window);
        void ShowInfo(string message, string title = null);
        void ShowWarning(string message, string title = null);
        /// <summary>
        /// title has no default here, so a call with two strings still binds to the two-parameter
        /// overload, and this overload runs only when the bool is given.
        /// </summary>
        void ShowWarning(string message, string title, bool enableCopyToClipboard);
        /// <summary>
        /// DoNotShowAgainOption sits in second place, so a call with a message and that option
        /// picks this overload over the string-title ones.
        /// </summary>
        void ShowWarning(string message, DoNotShowAgainOption doNotShowAgainOption, string title = null);
        void ShowError(string message, string title = null);
        void ShowException(Exception ex, string title = null);
        void ShowException(string message, string title = null);
        /// <summary>
        /// Only a yes or no answer comes back as a bool, whereas ShowQuestionWithCancel returns a
        /// MessageBoxResult, so a third outcome can be told apart.
        /// </summary>
        bool ShowQuestion(string message, string title = null, string[] buttonLabels = null);
        MessageBoxResult ShowQuestionWithCancel(string message, string title = null, string[] buttonLabels = null);
        MessageBoxResult Show(IMessageSettings messageSettings);
        MessageBoxResult ShowSaveChangesQuestion(string message = null, string title = null);
    }

    /// <summary>
    /// This interface does not extend IService or IWindowService. It repeats only the message
    /// methods as Task-returning versions and has no window-placement members.
    /// </summary>
    internal interface IWindowServiceAsync
    {
        System.Threading.Tasks.Task ShowInfoAsync(string message, string title = null);
        System.Threading.Tasks.Task ShowWarningAsync(string message, string title = null);
        System.Threading.Tasks.Task ShowErrorAsync(string message, string title = null);
        System.Threading.Tasks.Task<bool> ShowQuestionAsync(string message, string title = null, string[] buttonLabels = null);
        System.Threading.Tasks.Task<MessageBoxResult> ShowQuestionWithCancelAsync(string message, string title = null, string[] buttonLabels = null);
        System.Threading.Tasks.Task<MessageBoxResult> ShowAsync(IMessageSettings messageSettings);
    }
}
