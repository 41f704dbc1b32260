using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDriverExtensionInstallerService
{
    bool IsAvailable { get; }
    /// <summary>
    /// The nullable results let these queries return no answer at all, besides yes or no.
    /// </summary>
    Task<bool?> IsExtensionInstalledAsync(ExtensionType extensionType);
    Task<ExtensionInstallationStatus?> GetExtensionInstallationStatusAsync(ExtensionType extensionType);
    /// <summary>
    /// isUpgrade defaults to false.
    /// </summary>
    Task<bool> InstallExtensionAsync(ExtensionType extensionType, bool isUpgrade = false);
    Task<bool> UpdateExtensionIfRequiredAsync(ExtensionType extensionType);
}
