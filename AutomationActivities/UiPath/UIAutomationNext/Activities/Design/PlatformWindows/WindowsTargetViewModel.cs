/*
 * Windows target preview model: WasOffline has no setter or initializer, so it always reads false,
 * and both verification methods do nothing.
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWindows;

internal class WindowsTargetViewModel : TargetPreviewViewModel, IPortableTargetPreviewViewModel
{
    public bool WasOffline { get; }

    public void AddVerification()
    {
    }

    public void RemoveVerification()
    {
    }
}
