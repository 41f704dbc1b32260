/*
 * A simulated-window view model whose Content is typed as IObjectSelectorControl, so its content
 * carries the mouse-up and key-up handlers.
 */
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface IObjectRepositoryElementWindowViewModel : ISimulatedWindowViewModel, IBaseViewModel
    {
        IObjectSelectorControl Content { get; set; }
    }
}
