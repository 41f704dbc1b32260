/*
 * Provides a dispatcher that runs each view-model mutation directly on the calling thread, with no
 * queuing or thread switching.
 */
using System.Activities.DesignViewModels;

using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformDesktop.Services
{
    internal class DesktopDispatcherProvider : IDispatcherProvider
    {
        /// <summary>
        /// Ignores the dispatcher passed in and always returns the shared singleton.
        /// </summary>
        public IViewModelDispatcher GetDispatcher(IViewModelDispatcher dispatcher)
        {
            return ViewModelDispatcher.Instance;
        }
    }

    internal class ViewModelDispatcher : IViewModelDispatcher
    {
        public static ViewModelDispatcher Instance { get; } = new ViewModelDispatcher();

        public void Invoke(System.Action mutation)
        {
            mutation();
        }
    }
}
