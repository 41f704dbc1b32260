using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// Closes a detected popup: clicks the first of its buttons whose text matches the buttons asked
/// for, in their order, or, for a popup with no buttons, sends Escape to it; then waits for the
/// popup to go.
/// </summary>
internal class RuntimePopupHandlerService : IRuntimePopupHandlerService
{
    private readonly IActivityActionService _activityActionService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ITextMatchingService _textMatchingService;
    private readonly ITaggedLogger _logger;

    public RuntimePopupHandlerService(IActivityActionService activityActionService, IDriverService driverService, IDriverAsyncService driverAsyncService,
        ITextMatchingService textMatchingService, ITargetFindService targetFindService, IDriverApplicationService driverApplicationService,
        ISelectorService selectorService, ITaggedLoggerFactory loggerFactory)
    {
        _activityActionService = activityActionService;
        _driverAsyncService = driverAsyncService;
        _textMatchingService = textMatchingService;
        _logger = loggerFactory.Create<RuntimePopupHandlerService>();
    }

    public async Task<HandlePopupResult> HandlePopupsAsync(PopupHandleRequest request, CancellationToken token)
    {
        var popup = request.PopupInformation;
        var popupNode = popup?.PopupTarget?.PopupTargetNodeX;
        if (popup == null)
        {
            return HandlePopupResult.NotFound;
        }

        // No buttons, whether null or empty: Escape is the only way left to close the popup, and
        // it needs the popup's own node to be sent to.
        if (popup.Targets is not { Length: > 0 })
        {
            if (popupNode == null)
            {
                return HandlePopupResult.NotFound;
            }

            // Activates the popup without clicking it, so no click lands on its content before
            // Escape.
            await _activityActionService.SendKeyboardShortcutsAsync(new KeyboardShortcutData
            {
                NodeX = popupNode,
                ActivateBefore = true,
                ClickBeforeMode = NClickMode.DoNotClick,
                Shortcuts = new List<string> { RecoveryConstants.EscapeKey }
            }, token);
            // Handled only once the popup node stops being valid; Escape sent to a popup that
            // stays open counts as not handled.
            return await IsClosedAsync(request, popupNode, token) ? HandlePopupResult.HandledWithEscKey : HandlePopupResult.NotHandled;
        }

        var (button, method) = await MatchButtonAsync(request, popup.Targets, token);
        // All button targets are reported even when none matched.
        var result = new HandlePopupResult
        {
            ClickTargets = popup.Targets.Select(t => t.Target).ToArray(),
            MatchedButton = button,
            MatchedText = button?.Target?.Text,
            MatchMethod = method
        };
        if (button == null)
        {
            result.HandleState = NPopupHandleState.NotMatched;
            return result;
        }

        _logger.Debug?.Write($"Clicking popup button '{result.MatchedText}' matched by {method}");
        await _activityActionService.ClickAsync(new ClickData { NodeX = button.Node, MouseButton = NMouseButton.Left, ClickType = NClickType.Single }, token);

        // Without a popup node, closing can't be checked, so the click alone counts as success.
        if (popupNode == null || await IsClosedAsync(request, popupNode, token))
        {
            result.HandleState = NPopupHandleState.Success;
            return result;
        }

        // A button chosen by meaning that left the popup open is worth leaving out on another try.
        result.SemanticFailedToClose = method == HandlePopupMatchMethod.Semantic;
        result.HandleState = result.SemanticFailedToClose ? NPopupHandleState.TargetNotFound : NPopupHandleState.NotHandled;
        return result;
    }

    /// <summary>
    /// The buttons asked for are tried in their order, each against the texts of all the popup's
    /// buttons; by meaning too when AI is enabled.
    /// </summary>
    private async Task<(TargetAnchorableDtoNode, HandlePopupMatchMethod)> MatchButtonAsync(PopupHandleRequest request, TargetAnchorableDtoNode[] targets,
        CancellationToken token)
    {
        // Missing texts become empty strings so the list keeps the same indexes as the targets.
        var texts = targets.Select(t => t.Target?.Text ?? string.Empty).ToList();
        foreach (var buttonText in request.ButtonsOrder ?? Array.Empty<string>())
        {
            var match = await _textMatchingService.Match(new TextMatchRequest
            {
                Needle = buttonText,
                Haystack = texts,
                TextMatchMethod = request.EnableAI ? TextMatchMethods.Fuzzy | TextMatchMethods.Semantic : TextMatchMethods.Fuzzy,
                SemanticHeaders = RecoveryConstants.SemanticHeaders
            }, token);
            // IndexOf picks the first button with the matched text, so among buttons with equal
            // text the first one is clicked.
            var index = match?.IsValid() == true ? texts.IndexOf(match.Text) : -1;
            if (index >= 0)
            {
                // The first asked-for text that matches wins, whatever later texts would match; a
                // null ButtonsOrder matches nothing.
                return (targets[index], match.MatchType == TextMatchType.Semantic ? HandlePopupMatchMethod.Semantic : HandlePopupMatchMethod.Text);
            }
        }

        return (null, HandlePopupMatchMethod.None);
    }

    private async Task<bool> IsClosedAsync(PopupHandleRequest request, IUiNodeX popupNode, CancellationToken token)
    {
        // There is at least one check even with a retry count of zero or less. The wait comes
        // before each check, so with 3 tries and a 500 ms timeout the popup may stay open for 1.5
        // s before this gives up.
        for (var i = 0; i < Math.Max(1, request.CloseRetryCount); i++)
        {
            // Cancellation throws here rather than returning false.
            await Task.Delay(request.WaitForPopupCloseTimeout, token);
            if (!await _driverAsyncService.IsValidAsync(popupNode))
            {
                return true;
            }
        }

        return false;
    }
}
