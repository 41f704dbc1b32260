/*
 * Gives the container-info base the activity list inside an application card. It walks from the
 * card's model item through its Body action and that action's Handler to the handler's Activities
 * collection.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using System.Activities.Statements;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities;

namespace UiPath.UIAutomationNext.Activities.Design.Designers
{
    internal class ApplicationCardContainerInfo : ModelItemContainerInfo
    {
        public ApplicationCardContainerInfo(ApplicationCardViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public ApplicationCardViewModel ViewModel { get; }

        public override ModelItemCollection GetCollection()
        {
            // Each step is null-conditional, so a null model item or a null value at any step
            // returns a null collection instead of throwing.
            return ViewModel.ModelItem?
                .Properties[nameof(NApplicationCard.Body)]?.Value?
                .Properties[nameof(ActivityAction.Handler)]?.Value?
                .Properties[nameof(Sequence.Activities)]?.Collection;
        }
    }
}
