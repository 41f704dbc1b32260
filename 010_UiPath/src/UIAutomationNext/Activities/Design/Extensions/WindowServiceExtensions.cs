using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class WindowServiceExtensions
    {
        /// <summary>
        /// Shows the information through the service's task-returning form when it has one;
        /// otherwise shows it at once and returns a completed task.
        /// </summary>
        public static Task ShowInfoAsync(this IWindowService windowService, string message, string title = null)
        {
            if (windowService is IWindowServiceAsync windowServiceAsync)
            {
                return windowServiceAsync.ShowInfoAsync(message, title);
            }

            windowService.ShowInfo(message, title);
            return Task.CompletedTask;
        }
    }
}
