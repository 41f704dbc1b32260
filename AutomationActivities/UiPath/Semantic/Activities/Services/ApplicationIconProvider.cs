using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Reads the icon of the application that holds the indicated element, from its top-level
/// window, and keeps it on the indicated data.
/// </summary>
internal class ApplicationIconProvider : IApplicationIconProvider
{
    private readonly IDriverService _driverService;
    private readonly IDriverApplicationService _driverApplicationService;

    public ApplicationIconProvider(IDriverService driverService, IDriverApplicationService driverApplicationService)
    {
        _driverService = driverService;
        _driverApplicationService = driverApplicationService;
    }

    public async Task<string> GetIconBase64Async(IndicateElementData indicateElementData)
    {
        var node = indicateElementData?.AppNode ?? indicateElementData?.Node;
        if (node == null)
        {
            return null;
        }

        var window = _driverService.TryGetTopLevelWindow(node, false) ?? node;
        var application = await _driverApplicationService.CreateApplicationAsync(window) as TargetAppModel;

        return indicateElementData.IconBase64 = application?.IconBase64;
    }
}
