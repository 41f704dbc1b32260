/*
 * Ignores the dispatcher it is passed and returns the shared ViewModelDispatcher.Instance on every
 * call.
 */
using System.Activities.DesignViewModels;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class DefaultDispatcherProvider : IDispatcherProvider
{
    public IViewModelDispatcher GetDispatcher(IViewModelDispatcher dispatcher)
    {
        return ViewModelDispatcher.Instance;
    }
}
