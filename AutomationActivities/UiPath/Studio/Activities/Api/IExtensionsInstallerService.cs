using System.Threading.Tasks;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api;

/// <summary>
/// <see cref="IExtensionsInstallerService" /> class can perform extension install from within Studio.
/// </summary>
[FeatureRequirement("InstallExtensionsV1")]
public interface IExtensionsInstallerService
{
    /// <summary>
    /// Install an extension.
    /// </summary>
    /// <param name="extensionName">The name of the extension.</param>
    void InstallExtension(string extensionName);

    /// <summary>
    /// Install Excel Add-In.
    /// </summary>
    [FeatureRequirement("InstallExcelAddInV1")]
    void InstallExcelAddIn();
    
    /// <summary>
    /// Gets the extension status from Studio's perspective. 
    /// </summary>
    /// <param name="extensionName">The name of the extension.</param>
    /// <returns>An object containing the info</returns>
    [FeatureRequirement("GetExtensionStatusV1")]
    Task<ExtensionStatusData> GetExtensionStatus(string extensionName);
}
