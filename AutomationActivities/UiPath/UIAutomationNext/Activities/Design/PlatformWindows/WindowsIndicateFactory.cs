/*
 * Hands each caller a new WindowsIndicate bound to the given target activity view model; no
 * instance is cached or shared.
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWindows;

internal class WindowsIndicateFactory : IPortableIndicateFactory
{
    public IPortableIndicate Create(TargetActivityViewModel activityViewModel)
    {
        return new WindowsIndicate(activityViewModel);
    }
}
