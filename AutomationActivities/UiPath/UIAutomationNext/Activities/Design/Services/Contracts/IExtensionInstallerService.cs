/*
 * Contract for installing browser or app extensions by type, installing the Java extension from a
 * given runtime path, and checking installation asynchronously. The nullable result allows a third
 * answer besides yes and no.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IExtensionInstallerService : IService
{
    void Initialize(object api);

    bool IsEnabled { get; set; }

    bool InstallJavaExtension(string jrePath);

    void InstallExtension(ExtensionType extensionType);

    Task<bool?> IsExtensionInstalled(ExtensionType extensionType);
}
