/*
 * Reports driver extension installation as unavailable. IsAvailable is false, both status queries
 * complete at once with null, and the install and update calls complete at once with false, all
 * without doing any work.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services.NoImpl;

[ExcludeFromCodeCoverage]
internal class DriverExtensionInstallerServiceNoImpl : IDriverExtensionInstallerService
{
    public bool IsAvailable => false;

    public Task<bool?> IsExtensionInstalledAsync(ExtensionType extensionType)
    {
        // Returns null rather than false, so the caller gets no answer on whether the extension is
        // installed.
        return Task.FromResult((bool?) null);
    }

    public Task<ExtensionInstallationStatus?> GetExtensionInstallationStatusAsync(ExtensionType extensionType)
    {
        return Task.FromResult((ExtensionInstallationStatus?) null);
    }

    public Task<bool> InstallExtensionAsync(ExtensionType extensionType, bool isUpgrade = false)
    {
        return Task.FromResult(false);
    }

    public Task<bool> UpdateExtensionIfRequiredAsync(ExtensionType extensionType)
    {
        return Task.FromResult(false);
    }
}
