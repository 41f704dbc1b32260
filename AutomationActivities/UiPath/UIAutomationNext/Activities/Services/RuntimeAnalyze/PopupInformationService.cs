using System.Drawing;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// What a popup holds: the visible buttons it can be closed with, each as a target with its
/// selector, text and position, and its screenshot.
/// </summary>
internal class PopupInformationService : IPopupInformationService
{
    /// <summary>
    /// Only buttons are captured from the popup.
    /// </summary>
    private static readonly UIElementType[] ButtonTypes = { UIElementType.Button };

    private readonly INodeScreenshotService _nodeScreenshotService;
    private readonly ICaptureElementsService _captureElementsService;
    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;

    public PopupInformationService(INodeScreenshotService nodeScreenshotService, ICaptureElementsService captureElementsService,
        IDriverService driverService, IDriverAsyncService driverAsyncService)
    {
        _nodeScreenshotService = nodeScreenshotService;
        _captureElementsService = captureElementsService;
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
    }

    /// <summary>
    /// Null for a missing, invalid or hidden popup. Targets is null rather than an empty array when
    /// no visible button has a position. The image is taken only when captureImage is set.
    /// </summary>
    public async Task<PopupDetection?> CollectPopupDataAsync(IUiNodeX popupNode, bool captureImage, CancellationToken token)
    {
        // A popup that is gone or not shown has nothing to collect.
        if (popupNode == null || !await _driverAsyncService.IsValidAsync(popupNode) || !_driverService.IsVisible(popupNode))
        {
            return null;
        }

        var buttons = (await _captureElementsService.CaptureElementsAsync(popupNode, ButtonTypes, token))
            .Where(_driverService.IsVisible)
            .ToList();
        token.ThrowIfCancellationRequested();

        // With no buttons the driver is not asked, and empty maps are used so the lookups below
        // still work.
        var texts = buttons.Count == 0
            ? new Dictionary<IUiNodeX, string>()
            : await _driverAsyncService.GetTextAsync(buttons, GetTextMethod.Default, token);
        var positions = buttons.Count == 0
            ? new Dictionary<IUiNodeX, Rectangle>()
            : await _driverAsyncService.GetPositionAsync(buttons, token);

        var targets = new List<TargetAnchorableDtoNode>();
        // A button with no place on the screen can't be clicked, so it is left out.
        foreach (var button in buttons.Where(positions.ContainsKey))
        {
            // Each button gets a new Guid on every collection, so ids differ between two
            // collections of the same popup.
            targets.Add(new TargetAnchorableDtoNode
            {
                Node = button,
                Target = new TargetAnchorableDto
                {
                    Guid = Guid.NewGuid(),
                    Selector = await _driverAsyncService.GetSelectorSafeAsync(button),
                    Text = texts.TryGetValue(button, out var text) ? text : null,
                    ElementType = UIElementType.Button,
                    TargetType = TargetType.SelectorBased,
                    DesignTimeRectangle = positions[button].ToRectangleDto(),
                }
            });
        }

        return new PopupDetection
        {
            Targets = targets.Count == 0 ? null : targets.ToArray(),
            Image = captureImage ? await GetPopupImageAsync(popupNode) : null,
        };
    }

    /// <summary>
    /// Base64 screenshot of the node, possibly null.
    /// </summary>
    public Task<string?> GetPopupImageAsync(IUiNodeX node) => _nodeScreenshotService.GetScreenshotBase64Async(node);
}
