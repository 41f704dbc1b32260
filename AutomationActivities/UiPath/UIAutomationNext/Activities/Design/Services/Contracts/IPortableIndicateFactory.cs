/*
 * Factory contract that creates an indication helper bound to the given target activity view
 * model.
 */
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IPortableIndicateFactory
    {
        IPortableIndicate Create(TargetActivityViewModel activityViewModel);
    }
}
