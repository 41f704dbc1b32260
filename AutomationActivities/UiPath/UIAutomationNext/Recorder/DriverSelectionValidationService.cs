using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Recorder;

/// <summary>
/// The desktop driver reaches a browser's page through the browser's extension: a page it could not
/// reach needs the extension of its browser.
/// </summary>
internal class DriverSelectionValidationService : IDriverSelectionValidationService
{
    private readonly IDriverService _driverService;

    public DriverSelectionValidationService(IDriverService driverService)
    {
        _driverService = driverService;
    }

    public Task<INodeValidationStatus> ValidateAsync(IUiNodeX node)
    {
        INodeValidationStatus status = new NodeValidationStatus(node)
        {
            Error = NodeValidationError.FailedToInitialize,
            ExtensionToInstall = _driverService.GetBrowserType(node).GetExtensionType(),
        };
        return Task.FromResult(status);
    }
}
