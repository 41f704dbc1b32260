using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Captures the elements of a screen: the semantic and computer-vision runtimes with the sync and
/// async driver APIs and the browser driver.
/// </summary>
internal class CaptureElementsService : ICaptureElementsService
{
    private readonly ISemanticRuntimeService _semanticRuntimeService;
    private readonly IDriverService _driverService;
    private readonly ISelectionService _selectionService;
    private readonly IFeaturesService _featuresService;
    private readonly INodeScreenshotService _nodeScreenshotService;
    private readonly ICVRuntimeService _cvRuntimeService;
    private readonly IUiRoleService _uiRoleService;
    private readonly ISemaJsRunnerService _semaJsRunnerService;
    private readonly IProjectSettingsTargetingMethodsService _targetingMethodsService;
    private readonly ITaggedLoggerFactory _loggerFactory;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IDriverBrowserService _driverBrowserService;

    public CaptureElementsService(
        ISemanticRuntimeService semanticRuntimeService,
        IDriverService driverService,
        ISelectionService selectionService,
        IFeaturesService featuresService,
        INodeScreenshotService nodeScreenshotService,
        ICVRuntimeService cvRuntimeService,
        IUiRoleService uiRoleService,
        ISemaJsRunnerService semaJsRunnerService,
        IProjectSettingsTargetingMethodsService targetingMethodsService,
        ITaggedLoggerFactory loggerFactory,
        IDriverAsyncService driverAsyncService,
        IDriverBrowserService driverBrowserService)
    {
        _semanticRuntimeService = semanticRuntimeService;
        _driverService = driverService;
        _selectionService = selectionService;
        _featuresService = featuresService;
        _nodeScreenshotService = nodeScreenshotService;
        _cvRuntimeService = cvRuntimeService;
        _uiRoleService = uiRoleService;
        _semaJsRunnerService = semaJsRunnerService;
        _targetingMethodsService = targetingMethodsService;
        _loggerFactory = loggerFactory;
        _driverAsyncService = driverAsyncService;
        _driverBrowserService = driverBrowserService;
    }

    /// <summary>
    /// Returns the descendants of root whose element type is in elementTypes, in the order the
    /// driver returned them. An empty elementTypes gives an empty list.
    /// </summary>
    public async Task<IReadOnlyList<IUiNodeX>> CaptureElementsAsync(IUiNodeX root, ICollection<UIElementType> elementTypes, CancellationToken token)
    {
        // The elements of a page are web controls, those of a desktop window are controls.
        var uiSystem = await _driverAsyncService.GetAttributeAsync<string>(root, UiNodeAttribute.UiSystemName);
        // Any other UI system name, null included, uses the desktop selector.
        var selector = uiSystem is "html" or "webctrl" ? "<webctrl />" : "<ctrl />";
        // A null result from the driver counts as no descendants.
        var descendants = await _driverAsyncService.GetDescendantsAsync(root, selector, 0, token) ?? Array.Empty<IUiNodeX>();

        var elements = new List<IUiNodeX>();
        foreach (var node in descendants)
        {
            // Cancellation is checked before each role lookup, so a long list stops between nodes
            // and throws rather than returning a partial list.
            token.ThrowIfCancellationRequested();
            if (elementTypes.Contains(await _uiRoleService.GetElementTypeAsync(node)))
            {
                elements.Add(node);
            }
        }

        return elements;
    }
}
