/*
 * Joins the portable target preview and verify-execution view models into one contract, and adds a
 * settable anchorable Target.
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

internal interface IPortableVerifyExecutionViewModel : IPortableTargetPreviewViewModel, IVerifyExecutionViewModel
{
    /// <summary>
    /// Selected target to preview
    /// </summary>
    ITargetAnchorable Target { get; set; }
}
