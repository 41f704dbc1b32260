/*
 * Container info for an application card's model items: GetCollection asks the wrapped
 * ApplicationCardViewModel for its collection on every call instead of holding one itself.
 */
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal class ApplicationCardContainerInfo : ModelItemContainerInfo
{
    public ApplicationCardContainerInfo(ApplicationCardViewModel viewModel)
    {
        ViewModel = viewModel;
    }

    public ApplicationCardViewModel ViewModel { get; }

    public override ModelItemCollection GetCollection() => ViewModel.GetCollection();
}
