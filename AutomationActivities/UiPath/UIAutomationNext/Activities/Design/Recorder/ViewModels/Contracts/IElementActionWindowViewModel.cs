/*
 * A relative-window view model whose settable Content holds the selection control it presents.
 */
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface IElementActionWindowViewModel: IBaseViewModel, IRelativeWindowViewModel
    {
        ISelectionControl Content { get; set; }
    }
}
