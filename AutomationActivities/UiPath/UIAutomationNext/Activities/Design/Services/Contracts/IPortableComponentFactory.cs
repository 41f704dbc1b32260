using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

// This interface is to centralize the creation of standardized shared ui element instances between platform-web and other platforms legacy (web platform) in activity design code.
internal interface IPortableComponentFactory : IService
{
    BaseTargetPreviewViewModel CreateTargetPreview();

    /// <summary>
    /// The result extends the portable target preview, adding a selection-changed event.
    /// </summary>
    IPortableExtractDataViewModel CreateExtractData();

    IPortableVerifyExecutionViewModel CreateVerifyExecutionViewModel();

    IMessageBoxViewModel CreateMessageBoxViewModel();

    IToastViewModel CreateToastViewModel();

    INotificationViewModel CreateNotificationViewModel();

    /// <summary>
    /// Returns a window service contract, not a view model like the other members.
    /// </summary>
    IWindowAsyncService CreateWindowAsyncService();

    /// <summary>
    /// Returns a concrete class, so no substitute type can be supplied through this member.
    /// </summary>
    SelectItemViewModel CreateSelectItemViewModel();

    BaseGetAttributeViewModel CreateGetAttributeViewModel();
}
