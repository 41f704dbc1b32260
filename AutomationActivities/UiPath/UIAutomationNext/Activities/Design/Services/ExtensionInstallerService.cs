using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Installs the UI automation extensions through Studio's extension installer, by the install
/// command of each extension, and asks Studio whether one is installed; without the host's
/// installer nothing is installed and the state is unknown.
/// </summary>
internal class ExtensionInstallerService : IExtensionInstallerService
{
    private readonly IWindowService _windowService;
    private readonly IJavaExtensionService _javaExtensionService;
    private readonly ITaggedLogger _logger;
    private IWorkflowDesignApi _api;

    public ExtensionInstallerService(IWindowService windowService, IProcessService processService, IJavaExtensionService javaExtensionService, ITaggedLoggerFactory loggerFactory)
    {
        _windowService = windowService;
        _javaExtensionService = javaExtensionService;
        _logger = loggerFactory?.Create<ExtensionInstallerService>();
    }

    /// <summary>
    /// The setter is public, so installs can be switched off after Initialize. IsExtensionInstalled
    /// does not check this flag.
    /// </summary>
    public bool IsEnabled { get; set; }

    public void Initialize(object api)
    {
        if (api is IWorkflowDesignApi designApi && designApi.HasFeature("InstallExtensionsV1"))
        {
            _api = designApi;
            IsEnabled = true;
        }
    }

    public bool InstallJavaExtension(string jrePath)
    {
        // False when there is no Java extension service.
        return _javaExtensionService?.Install(jrePath) == true;
    }

    public void InstallExtension(ExtensionType extensionType)
    {
        var extensionName = GetExtensionName(extensionType);
        // Returns quietly when the host lacks the installer feature or the extension has no
        // install command.
        if (!IsEnabled || _api == null || extensionName == null)
        {
            return;
        }

        try
        {
            _api.ExtensionsInstallerService.InstallExtension(extensionName);
        }
        catch (Exception e)
        {
            // Failures are logged in full and shown to the user, but not rethrown.
            _logger?.Error?.Write(e.ToString());
            _windowService?.ShowError(e.Message);
        }
    }

    public async Task<bool?> IsExtensionInstalled(ExtensionType extensionType)
    {
        var extensionName = GetExtensionName(extensionType);
        // Null means the state is unknown. Asking also needs the host's extension status feature.
        if (_api == null || extensionName == null || !_api.HasFeature("GetExtensionStatusV1"))
        {
            return null;
        }

        var status = await _api.ExtensionsInstallerService.GetExtensionStatus(extensionName);
        // A null status also gives null.
        return status?.IsInstalled;
    }

    /// <summary>The name Studio knows the extension by: its install command.</summary>
    internal static string GetExtensionName(ExtensionType extensionType)
    {
        // The name comes from the ExtensionInstallAttribute on the enum member. A member without
        // it gives null, and so does a value with no named member, whose ToString gives digits
        // that match no field.
        return typeof(ExtensionType).GetField(extensionType.ToString())
            ?.GetCustomAttribute<ExtensionInstallAttribute>()?.InstallCommand.ToString();
    }
}
