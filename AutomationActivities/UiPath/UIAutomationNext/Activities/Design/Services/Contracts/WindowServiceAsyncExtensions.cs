using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// The task forms of the window service's messages: a service that has them (IWindowServiceAsync)
    /// shows the message through them, any other shows it as the modal message it is.
    /// </summary>
    internal static class WindowServiceAsyncExtensions
    {
        public static Task ShowErrorAsync(this IWindowService service, string message, string title = null)
        {
            // The type test picks the task form when the service implements IWindowServiceAsync;
            // any other service falls through to the modal call.
            if (service is IWindowServiceAsync asyncService)
            {
                return asyncService.ShowErrorAsync(message, title);
            }

            service.ShowError(message, title);
            // The modal call has already returned here, so the task handed back is already
            // complete.
            return Task.CompletedTask;
        }

        public static Task ShowWarningAsync(this IWindowService service, string message, string title = null)
        {
            if (service is IWindowServiceAsync asyncService)
            {
                return asyncService.ShowWarningAsync(message, title);
            }

            service.ShowWarning(message, title);
            return Task.CompletedTask;
        }

        public static Task ShowInfoAsync(this IWindowService service, string message, string title = null)
        {
            if (service is IWindowServiceAsync asyncService)
            {
                return asyncService.ShowInfoAsync(message, title);
            }

            service.ShowInfo(message, title);
            return Task.CompletedTask;
        }

        public static Task<MessageBoxResult> ShowAsync(this IWindowService service, IMessageSettings messageSettings)
        {
            // Show returns its result synchronously, so it is wrapped in a completed task to keep
            // one return type.
            return service is IWindowServiceAsync asyncService
                ? asyncService.ShowAsync(messageSettings)
                : Task.FromResult(service.Show(messageSettings));
        }
    }
}
