/*
 * A single shared dispatcher that runs each mutation immediately and synchronously on the calling
 * thread.
 */
using System.Activities.DesignViewModels;

namespace UiPath.UIAutomationNext.Activities.Design;

internal class ViewModelDispatcher : IViewModelDispatcher
{
    public static ViewModelDispatcher Instance { get; } = new ViewModelDispatcher();

    public void Invoke(Action mutation) => mutation.Invoke();
}
