using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// This service allows opening extension install page based on selected browser type
/// </summary>
internal interface IExtensionInstallProvider
{
    /// <summary>
    /// The install page opened depends only on the browser type passed.
    /// </summary>
    void OpenExtensionInstall(NBrowserType browserType);
}
