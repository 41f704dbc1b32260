using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// On the desktop, a browser's extension is installed through Studio's extension installer.
/// </summary>
internal class ExtensionInstallProvider : IExtensionInstallProvider
{
    private readonly IExtensionInstallerService _extensionInstallerService;

    public ExtensionInstallProvider(IExtensionInstallerService extensionInstallerService)
    {
        _extensionInstallerService = extensionInstallerService;
    }

    /// <summary>
    /// A browser without an extension of its own installs nothing.
    /// </summary>
    public void OpenExtensionInstall(NBrowserType browserType) =>
        _extensionInstallerService?.InstallExtension(browserType.GetExtensionType());
}
