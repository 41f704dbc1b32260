/*
 * Carries out the low-level UI actions of semantic form execution: opening dropdowns, clicking,
 * checking, typing, clearing focus, and selecting items in web dropdowns. Every public and private
 * step is timed by a performance logger step, and browser targets take extra script-runner paths
 * that desktop targets skip. Typing first prepares the element (optional click, select-all or
 * clear for overwrite, editable-type check), then types, in chunks for Win32 input. Web selection
 * begins a script-side select run, opens the dropdown through the callback, polls until detection
 * settles, ends the run to collect items, asks the text matching service for semantic matches,
 * then finds the item nodes and hands them back to the callback. State flows through
 * IExecutionContext, whose TargetNode, SemanticTargetValue and form input type these methods may
 * change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Services;

/// <summary>
/// Holds no per-operation state of its own: the readonly fields are injected services and a config
/// snapshot, and everything that changes during an action is written to the IExecutionContext
/// passed in.
/// </summary>
internal class ExecutionActionService : IExecutionActionService
{
    /// <summary>
    /// Chunk size for long Win32 typing; for example a 1200-character value is typed as three calls
    /// of 500, 500 and 200 characters, each followed by a 10 ms pause.
    /// </summary>
    private const int TypeMaxTextLength = 500;
    private const int FocusChangeWaitTime = 500;

    /// <summary>
    /// Passed as the timeout argument to every UiNodeCancellationScope created by
    /// ExecuteWithCancellationScope, so all wrapped script-runner calls share this one limit.
    /// </summary>
    private const int MaxTimeoutIfInvalidElement = 5;

    private readonly IActivityActionService _activityActionService;
    private readonly ITaggedLogger _logger;

    private readonly IDriverBrowserService _driverBrowserService;
    private readonly IDriverService _driverService;
    private readonly ITextItemMatchingService _textMatchingService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ISemaJsRunnerService _jsRunner;
    private readonly IUiInputService _uiInputService;
    private readonly IExecutionUtilsService _executionUtilsService;

    /// <summary>
    /// Read once in the constructor; the dropdown loading, debounce and expand timeouts used by
    /// WaitForWebItemsAsync come from this snapshot.
    /// </summary>
    private readonly Models.Config _config;

    public ExecutionActionService(
        IActivityActionService activityActionService,
        ITextItemMatchingService textItemMatchingService,
        IDriverAsyncService driverAsyncService,
        IDriverService driverService,
        IDriverBrowserService driverBrowserService,
        IConfigService configService,
        ISemaJsRunnerService jsRunner,
        ITaggedLoggerFactory factory,
        IExecutionUtilsService executionUtilsService,
        IUiInputService uiInputService)
    {
        _activityActionService = activityActionService;
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
        _driverBrowserService = driverBrowserService;
        _textMatchingService = textItemMatchingService;
        _jsRunner = jsRunner;
        _uiInputService = uiInputService;
        _executionUtilsService = executionUtilsService;

        _config = configService.Get();

        factory.TryCreate(nameof(ExecutionActionService), out _logger);
    }

    /// <summary>
    /// Clicks the target to open a dropdown and then waits for the animation; any exception,
    /// including cancellation, is logged and turned into false instead of being thrown.
    /// </summary>
    public async Task<bool> TryOpenDropDownAsync(IExecutionContext context, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            // Captured before the click so that the animation wait is measured from the moment the
            // click started.
            var animationStartTimeUTC = DateTime.UtcNow;

            // When the context provides click point info its arrow offsets move the click off the
            // center; otherwise offsets of 0 and 0 give a plain center click.
            var options = context.TryGetClickPointInfo(out var pointInfo)
                ? ActivityActionHelpers.GetClickData(context.TargetNode, context.InputMethod, NPosition.Center, pointInfo.ArrowOffsetX, pointInfo.ArrowOffsetY)
                : ActivityActionHelpers.GetClickData(context.TargetNode, context.InputMethod, NPosition.Center, 0, 0);
            await _activityActionService.ClickAsync(options, token);
            // A cancelled token throws here, and the catch below reports it as false.
            token.ThrowIfCancellationRequested();

            await _executionUtilsService.WaitForAnimationAsync(context, animationStartTimeUTC, token);
            token.ThrowIfCancellationRequested();

            return true;
        }
        catch (Exception ex)
        {
            _logger.Exception(ex);
            return false;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Shortcut for the full overload that clicks at the center with zero offsets when ClickBefore
    /// or Overwrite needs a click.
    /// </summary>
    public Task<bool> TypeAsync(IExecutionContext context,
        string value,
        TypeOptions options,
        CancellationToken token)
    {
        return TypeAsync(context, value, options, NPosition.Center, 0f, 0f, token);
    }

    /// <summary>
    /// Returns false only when preparation finds that a browser element is not editable; exceptions
    /// from clicking or typing are not caught and reach the caller. On success the value as typed,
    /// after any formatting, is stored in SemanticTargetValue.
    /// </summary>
    public async Task<bool> TypeAsync(
        IExecutionContext context,
        string value,
        TypeOptions options,
        NPosition clickPosition,
        float offsetX,
        float offsetY,
        CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            var editableElementType = await TryPrepareToTypeAsync(context, options, clickPosition, offsetX, offsetY, token);
            // None is produced only on the browser path of TryPrepareToTypeAsync; desktop targets
            // get Unknown and always continue to typing.
            if (editableElementType == EditableElementType.None)
            {
                return false;
            }

            if (editableElementType == EditableElementType.SingleLine)
            {
                // Only single-line browser inputs get FormatValue; multi-line and Unknown element
                // types keep the value exactly as given.
                value = value.FormatValue();
            }

            // Chunking applies only to Win32 and BackgroundWin32 input longer than 500 characters;
            // other input methods type the whole value in one call regardless of length.
            if (value.Length > TypeMaxTextLength && context.InputMethod is InputMethod.Win32 or InputMethod.BackgroundWin32)
            {
                // Each chunk is wrapped in its own ExecuteWithRefreshAsync call, and this path
                // passes no empty-field mode, so GetTypeIntoData's default is used even when
                // Overwrite is set.
                foreach (var textPart in value.Chunk(TypeMaxTextLength))
                {
                    await _executionUtilsService.ExecuteWithRefreshAsync(context, async () =>
                    {
                        var options = ActivityActionHelpers.GetTypeIntoData(context.TargetNode, context.InputMethod, textPart);
                        await _activityActionService.TypeIntoAsync(options, token);
                    });

                    // Pause between chunks; Task.Delay throws on a cancelled token, and the
                    // explicit check keeps the loop from starting another chunk after
                    // cancellation.
                    await Task.Delay(TimeSpan.FromMilliseconds(10), token);
                    token.ThrowIfCancellationRequested();
                }
            }
            else
            {
                await _executionUtilsService.ExecuteWithRefreshAsync(context, async () =>
                {
                    // Browser overwrite was already handled by TryPrepareToTypeAsync through
                    // select-all or clearing, so only desktop targets ask TypeInto to empty the
                    // field, and the field is not emptied a second time.
                    var emptyFieldMode = NEmptyFieldMode.NoAction;
                    if (!context.IsBrowser && options.HasFlag(TypeOptions.Overwrite))
                    {
                        emptyFieldMode = NEmptyFieldMode.SingleClick;
                    }

                    var typeOptions = ActivityActionHelpers.GetTypeIntoData(context.TargetNode, context.InputMethod, value, emptyFieldMode);
                    await _activityActionService.TypeIntoAsync(typeOptions, token);
                });
            }

            // Records the value actually sent, which for single-line inputs is the formatted one.
            context.SemanticTargetValue = value;

            return true;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Center click with no offset; returns false only when the node is null.
    /// </summary>
    public async Task<bool> ClickAsync(
        IUiNodeX node,
        InputMethod inputMethod,
        CancellationToken token)
    {
        return await ClickAsync(node, inputMethod, NPosition.Center, 0f, 0f, token);
    }

    /// <summary>
    /// A null node returns false without logging or clicking; otherwise the click runs and true is
    /// returned, while exceptions propagate to the caller.
    /// </summary>
    public async Task<bool> ClickAsync(
        IUiNodeX node,
        InputMethod inputMethod,
        NPosition offsetPosition,
        float offsetX,
        float offsetY,
        CancellationToken token)
    {
        if (node is null)
        {
            return false;
        }

        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            var options = ActivityActionHelpers.GetClickData(node, inputMethod, offsetPosition, offsetX, offsetY);
            await _activityActionService.ClickAsync(options, token);
            return true;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Clicks a checkbox-like target: desktop targets at the center, browser targets near the left
    /// edge at mid-height instead of the center of a possibly wide element.
    /// </summary>
    public async Task<bool> CheckAsync(IExecutionContext context, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            var clickPosition = NPosition.Center;
            var clickOffset = Point.Empty;

            // Example: a browser element 20 high gives offset (2, 10) from its top-left corner; if
            // its size cannot be read the offset stays (2, 2).
            if (context.IsBrowser)
            {
                clickPosition = NPosition.TopLeft;
                clickOffset = new Point(2, 2);

                var size = _driverService.GetSize(context.TargetNode);
                if (size.HasValue)
                {
                    // Integer division, because Point.Y is an int: a height of 21 gives 10.
                    clickOffset.Y = size.Value.Height / 2;
                }
            }

            var options = ActivityActionHelpers.GetClickData(context.TargetNode, context.InputMethod, clickPosition, clickOffset.X, clickOffset.Y);
            await _activityActionService.ClickAsync(options, token);
            return true;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }
    
    /// <summary>
    /// Returns None when the focused browser element is not editable, a concrete type from
    /// ToEditableElementType when it is, and Unknown for every desktop target, where no editability
    /// check is made.
    /// </summary>
    private async Task<EditableElementType> TryPrepareToTypeAsync(
        IExecutionContext context,
        TypeOptions options,
        NPosition clickPosition, 
        float offsetX,
        float offsetY,
        CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            // The result of this click is ignored; only cancellation stops preparation here.
            if (options.HasFlag(TypeOptions.ClickBefore))
            {
                await ClickAsync(context.TargetNode, context.InputMethod, clickPosition, offsetX, offsetY, token);
                token.ThrowIfCancellationRequested();
            }

            if (context.IsBrowser)
            {
                // For browser overwrite the preferred way is Ctrl+A so that typing replaces the
                // selection; the focus info is read again after the key press to see whether the
                // whole text actually ended up selected.
                if (options.HasFlag(TypeOptions.Overwrite))
                {
                    var isWholeTextSelected = false;
                    // Each script-runner call is wrapped twice: in ExecuteWithRefreshAsync for the
                    // context and in a cancellation scope bounded by MaxTimeoutIfInvalidElement.
                    var focusedInfo = await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.GetFocusedInputInfo(context.TargetNode), token));
                    if (focusedInfo.Type != WebEditableElementType.Invalid)
                    {
                        await ProceedMultiLineSelectionAsync(context.TargetNode, context.InputMethod, token);
                        token.ThrowIfCancellationRequested();

                        focusedInfo = await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.GetFocusedInputInfo(context.TargetNode), token));
                        isWholeTextSelected = focusedInfo.IsWholeTextSelected;
                    }

                    // Also reached when the first focus read was Invalid, since
                    // isWholeTextSelected then stays false; the element is clicked again and
                    // cleared explicitly.
                    if (!isWholeTextSelected)
                    {
                        await ClickAsync(context.TargetNode, context.InputMethod, clickPosition, offsetX, offsetY, token);
                        token.ThrowIfCancellationRequested();

                        await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ClearBrowserInputValue(context, token));
                        token.ThrowIfCancellationRequested();
                    }
                }
                
                // Runs whether or not Overwrite was set, so the editable type is always decided
                // from the input that holds focus after the preparation clicks.
                var info = await _executionUtilsService.ExecuteWithRefreshAsync(context, () => _executionUtilsService.TryGetFocusedInputInfoAsync(context.TargetNode, token));
                if (info.Type == WebEditableElementType.Invalid)
                {
                    _logger.Debug?.Write("Target element is not editable");
                    return EditableElementType.None;
                }

                return info.Type.ToEditableElementType();
            }

            // Desktop targets are never reported as not editable, so TypeAsync always types into
            // them.
            return EditableElementType.Unknown;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Empties the focused browser input. If the focus read is Invalid, one Backspace is tried on
    /// the focused inner node and the info is read again; with still-Invalid info or an empty value
    /// it returns without doing anything.
    /// </summary>
    private async Task ClearBrowserInputValue(IExecutionContext context, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            var inputInfo = await _executionUtilsService.TryGetFocusedInputInfoAsync(context.TargetNode, token);
            token.ThrowIfCancellationRequested();

            // After the block below, shouldRetry is true only when the first read was Invalid and
            // the Backspace attempt reported success.
            var shouldRetry = inputInfo.Type == WebEditableElementType.Invalid;
            if (shouldRetry)
            {
                shouldRetry = await TryClearInputItemAsync(context, token);
            }

            if (shouldRetry)
            {
                inputInfo = await _executionUtilsService.ExecuteWithRefreshAsync(context, () => _executionUtilsService.TryGetFocusedInputInfoAsync(context.TargetNode, token));
            }

            if (inputInfo.Type == WebEditableElementType.Invalid)
            {
                return;
            }

            token.ThrowIfCancellationRequested();

            if (inputInfo.Value.IsNullOrEmpty())
            {
                return;
            }

            var emptyFieldMode = NEmptyFieldMode.SingleClick;
            // Text areas skip the single-click attempt and go straight to the multi-click clear.
            if (inputInfo.Type == WebEditableElementType.TextArea)
            {
                emptyFieldMode = NEmptyFieldMode.MultiClick;
            }

            // One TimeoutToken built from 10000 and the caller's token is shared by both clear
            // attempts below.
            var timeoutToken = new TimeoutToken(10000, token);

            if (emptyFieldMode == NEmptyFieldMode.SingleClick)
            {
                await _uiInputService.ClearAsync(context.TargetNode, context.InputMethod, NEmptyFieldMode.SingleClick, true, timeoutToken);
                
                // The re-read uses the caller's token, not the timeout token, so it is not bound
                // by the clearing limit.
                inputInfo = await _executionUtilsService.ExecuteWithRefreshAsync(context, () => _executionUtilsService.TryGetFocusedInputInfoAsync(context.TargetNode, token));
            }

            // For a text area inputInfo still holds the earlier non-empty value, so the
            // multi-click clear always runs; for single-line inputs it runs only if the
            // single-click clear left text behind.
            if (!inputInfo.Value.IsNullOrEmpty())
            {
                await _uiInputService.ClearAsync(context.TargetNode, context.InputMethod, NEmptyFieldMode.MultiClick, true, timeoutToken);
            }
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Returns true only when a Backspace was sent to the focused node, telling
    /// ClearBrowserInputValue to read focus info again. That requires a non-blank target value, a
    /// focused node, positions for both nodes, and the focused node lying inside the target's
    /// bounds; any exception gives false.
    /// </summary>
    private async Task<bool> TryClearInputItemAsync(IExecutionContext context, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            if (string.IsNullOrWhiteSpace(context.Matching.TargetElement.Value))
            {
                perfLogger.Debug?.Write("Target value is null or whitespace.");
                return false;
            }

            var node = _executionUtilsService.GetFocusedNode(context);
            
            perfLogger.Debug?.Write("Found node from focus.");
            
            if (node is null)
            {
                perfLogger.Debug?.Write("Target value is null or whitespace.");
                return false;
            }

            // Both positions come from one bulk call, and a missing entry for either node stops
            // the attempt.
            var positions = await _driverService.GetBulkPositionAsync(new[] { context.TargetNode, node });
            
            perfLogger.Debug?.Write("Got bulk position for target and node.");
            
            if (!positions.TryGetValue(context.TargetNode, out var targetPosition) || !positions.TryGetValue(node, out var nodePosition))
            {
                perfLogger.Debug?.Write("Unable to get position for node.");
                return false;
            }

            // Keeps the Backspace from going to a focused element outside the target's area.
            if (!targetPosition.Contains(nodePosition))
            {
                perfLogger.Debug?.Write("Target position does NOT contain node position.");
                return false;
            }

            // GetAsText turns the special-key array into the text form that TypeInto accepts, so
            // exactly one Backspace is typed.
            var specialKey = new[] { SpecialKey.Back }.GetAsText();
            var options = ActivityActionHelpers.GetTypeIntoData(node, context.InputMethod, specialKey);
            await _activityActionService.TypeIntoAsync(options, token);
            
            perfLogger.Debug?.Write("Cleared input item.");

            // If the Backspace made the target invisible, the context drops the node, so later
            // steps see a null TargetNode.
            if (!_driverService.IsVisible(context.TargetNode))
            {
                context.TargetNode = null;
            }

            return true;
        }
        catch (Exception ex)
        {
            _logger.Exception(ex);
            return false;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Does nothing unless EnableClearFocus is set. Browser targets first try a script-chosen
    /// click; if that reports false, or for desktop targets, a fallback click lands 5 pixels above
    /// and left of a node's top-left corner. Exceptions, including cancellation, are logged and
    /// swallowed, and an exception from TryClearFocusInBrowser also skips the fallback click.
    /// </summary>
    public async Task TryClearFocusAsync(IExecutionContext context, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            if (!context.Options.EnableClearFocus)
            {
                return;
            }

            if (!context.IsBrowser || !await TryClearFocusInBrowser(context, token))
            {
                // Also logged for desktop targets, which reach the fallback without trying the
                // browser path.
                perfLogger.Debug?.Write("Unable to clear focus for browser for " + context.Matching.TargetIdentifier + ".");
                
                var node = context.TargetNode;
                var clickOffsetPosition = NPosition.TopLeft;
                var clickOffsetX = -5;
                var clickOffsetY = -5;

                if (context.LabelNode is not null)
                {
                    var positions = await _driverService.GetBulkPositionAsync(new[] { context.TargetNode, context.LabelNode });
                    if (positions.TryGetValue(context.TargetNode, out var targetPosition) && positions.TryGetValue(context.LabelNode, out var labelPosition) && !targetPosition.IsEmpty && !labelPosition.IsEmpty)
                    {
                        // Example: a label at (100, 40) gives the point (95, 35); if the target's
                        // rectangle does not contain it, the label is clicked instead at that same
                        // point, its top-left moved by -5 and -5.
                        var position = NPosition.TopLeft.From(labelPosition);
                        position.Offset(-5, -5);

                        if (!targetPosition.Contains(position))
                        {
                            node = context.LabelNode;
                        }
                    }
                }

                // TargetNode can be null here, for instance after TryClearInputItemAsync dropped
                // it, and with no label chosen there is nothing to click.
                if (node is null)
                {
                    return;
                }

                var animationStartTimeUTC = DateTime.UtcNow;
                // The cursor jumps instantly, while the browser path in TryClearFocusInBrowser
                // uses smooth motion.
                var options = ActivityActionHelpers.GetClickData(
                    node,
                    context.InputMethod,
                    clickOffsetPosition,
                    clickOffsetX,
                    clickOffsetY,
                    cursorMotionType: CursorMotionType.Instant);

                await _activityActionService.ClickAsync(options, token);
                
                token.ThrowIfCancellationRequested();

                await _executionUtilsService.WaitForAnimationAsync(context, animationStartTimeUTC, token);
            }
        }
        catch (Exception ex)
        {
            _logger.Exception(ex);
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Browser only; other targets throw InvalidOperationException. Result codes: Success for an
    /// auto-selection or a selection the callback confirms, NoItemsFound when detection yields
    /// nothing valid, ServiceUnavailable on an HTTP matching error, NoItemsMatched for no matches,
    /// Fail when no nodes are found or the callback fails.
    /// </summary>
    public async Task<WebDropDownSelectionResult> SelectWebItemAsync(IExecutionContext context, IWebDropdownSelectCallback callback, CancellationToken token)
    {
        if (!context.IsBrowser)
        {
            throw new InvalidOperationException();
        }

        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart("Select web item for " + context.Matching.TargetIdentifier);

        try
        {
            var result = await TryGetWebItemsAsync(context, callback, token);
            // TryGetWebItemsAsync logs and swallows cancellation and returns an empty result, so
            // this check is what turns a cancelled token into an exception.
            token.ThrowIfCancellationRequested();

            if (result is { HasAutoSelected: true })
            {
                perfLogger.Debug?.Write("Item auto selected for " + context.Matching.TargetIdentifier + ".");
                return new WebDropDownSelectionResult(SemanticResultCode.Success);
            }

            // Runs before the validity check, so even an empty detection result can update the
            // cached form input type.
            CacheInputTypeIfNeeded(context, result);

            if (!result.IsValid)
            {
                perfLogger.Debug?.Write("Unable to find any item for " + context.Matching.TargetIdentifier + ".");
                return new WebDropDownSelectionResult(SemanticResultCode.NoItemsFound);
            }

            // Null and empty mean different things: null is an HTTP service error, an empty array
            // means the service answered with no match.
            var matchedItems = await GetSemanticMatchItemsHttpSafeAsync(context, result, token);
            if (matchedItems is null)
            {
                perfLogger.Debug?.Write("Unable to find the semantic match items to select for " + context.Matching.TargetIdentifier + " due to HTTP service error.");
                return new WebDropDownSelectionResult(SemanticResultCode.ServiceUnavailable);
            }

            token.ThrowIfCancellationRequested();

            if (matchedItems.Length == 0)
            {
                perfLogger.Debug?.Write("Unable to find the semantic match items to select for " + context.Matching.TargetIdentifier + ".");
                return new WebDropDownSelectionResult(SemanticResultCode.NoItemsMatched);
            }

            var nodes = await GetNodesToSelectAsync(context, result, matchedItems, token);
            if (nodes.Count == 0)
            {
                perfLogger.Debug?.Write("Unable to find the nodes to select for " + context.Matching.TargetIdentifier + ".");
                return new WebDropDownSelectionResult(SemanticResultCode.Fail);
            }

            // Only the first matched text is stored, even when several items will be selected.
            context.SemanticTargetValue = matchedItems.First();

            // Multi-selection is used only when both the detected list and the callback support
            // it; otherwise only the first node found is passed on.
            var selected = result.IsMultiSelectable && callback.IsMultiSelectSupported
                ? await callback.SelectOptionsAsync(nodes, context, token)
                : await callback.SelectOptionAsync(nodes.First(), context, token);

            token.ThrowIfCancellationRequested();
            // Matched texts are returned with both the success and failure codes so the caller can
            // report what was attempted.
            return new WebDropDownSelectionResult(selected ? SemanticResultCode.Success : SemanticResultCode.Fail,
                matchedItems.ToArray());
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Turns an HttpServiceException into null and a null inner result into an empty array; any
    /// other exception propagates.
    /// </summary>
    private async Task<string[]> GetSemanticMatchItemsHttpSafeAsync(IExecutionContext context, WebDropDownDetectionResult result, CancellationToken token)
    {
        try
        {
            return await GetSemanticMatchItemsAsync(context, result, token) ?? Array.Empty<string>();
        }
        catch (HttpServiceException)
        {
            return null;
        }
    }

    /// <summary>
    /// Begins a script-side select run, with layout detection only for Dropdown form elements, lets
    /// the callback open the dropdown, then either ends the run early for auto-selected or failed
    /// openings or waits for items before ending it to collect them. The web request monitor is
    /// disposed when the method exits, so it covers opening and waiting. Exceptions other than the
    /// one filtered COM error code are logged and give WebDropDownDetectionResult.Empty.
    /// </summary>
    private async Task<WebDropDownDetectionResult> TryGetWebItemsAsync(IExecutionContext context, IWebDropdownSelectCallback callback, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            using var webRequestMonitor = new WebRequestsMonitorScope(_driverBrowserService, context.TargetApp);

            var useDetectionByLayout = context.GetFormElementType() == FormElementType.Dropdown;
            var runId = await ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.TryBeginWebSelect(context.TargetNode, useDetectionByLayout), token);
            var openResult = await callback.OpenDropdownAsync(context, runId, token);
            perfLogger.Debug?.Write($"Finished opening dropdown. Result: {openResult.GetDisplayName()}.");

            if (openResult == DropdownOpenResult.AutoSelected)
            {
                // Both early exits still end the script-side run before returning an empty item
                // set.
                await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.TryEndWebSelect(context.TargetNode), token));
                perfLogger.Debug?.Write("Dropdown auto selected.");
                return new WebDropDownDetectionResult(runId, new WebSelectResult(), false, true);
            }

            if (openResult == DropdownOpenResult.Failed)
            {
                await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.TryEndWebSelect(context.TargetNode), token));
                perfLogger.Debug?.Write("Failed to open dropdown.");
                return new WebDropDownDetectionResult(runId, new WebSelectResult(), false, false);
            }

            // Whether any web request was seen while polling travels with the result next to the
            // items.
            var isWebRequestDetected = await _executionUtilsService.ExecuteWithRefreshAsync(context, () => WaitForWebItemsAsync(context, callback, webRequestMonitor, token));

            var result = await ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.TryEndWebSelect(context.TargetNode), token);
            return new WebDropDownDetectionResult(runId, result, isWebRequestDetected, false);
        }
        catch (UiAutomationException t) when (t.ComExceptionErrorCode == 0x800402E3)
        {
            throw;
        }
        catch (Exception ex)
        {
            _logger.Exception(ex);
        }
        finally
        {
            perfLogger.StepEnd();
        }

        // Reached only after the catch has logged an exception.
        return WebDropDownDetectionResult.Empty;
    }

    /// <summary>
    /// Polls until the detected dropdown items settle, within DropdownMaxLoadingTimeoutMs. Each
    /// pass returns false to keep polling or true to stop, based on cancellation, an exact match
    /// under virtualization, the script's continue verdict, and the expand or debounce wait.
    /// Returns whether any web request was in flight on any pass.
    /// </summary>
    private async Task<bool> WaitForWebItemsAsync(IExecutionContext context, IWebDropdownSelectCallback callback, WebRequestsMonitorScope webRequestMonitor, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            var isWebRequestDetected = false;
            var maxIterationTimeoutMs = _config.Web.DropdownMaxLoadingTimeoutMs;
            var debounceTimeoutMs = _config.Web.DropdownMinLoadingTimeoutMs;
            var maxDropdownExpandTimeout = _config.Web.DropdownMaxExpandTimeoutMs;

            var stopwatch = Stopwatch.StartNew();
            var iterationCount = 0;

            var shouldWaitForRequestDebounce = callback.ShouldWaitForRequestDebounce;

            var hasDropdownExpanded = false;
            var formElementType = context.GetFormElementType();

            var isTargetNodeInvalid = false;

            await Retry<bool>.DoAsync(async () =>
            {
                try
                {
                    iterationCount++;
                    // Cancellation ends polling as finished rather than throwing here; the
                    // caller's own checks raise it.
                    if (token.IsCancellationRequested)
                    {
                        return true;
                    }

                    await Task.Delay(TimeSpan.FromMilliseconds(10), token);

                    // Virtualized lists stop at the first exact match for the source value, as the
                    // comment below explains.
                    if (callback.UsesItemVirtualization && await HasExactMatchAsync(context, token))
                    {
                        // If virtualization is enabled and there is an exact match, there is no need to continue the detection as we are sure that the rest of the options will not be exact matches.
                        return true;
                    }

                    // isWebRequestDetected only ever turns from false to true, so one pass with a
                    // request in flight is enough for the final result.
                    var anyWebRequestsInFlight = webRequestMonitor.HasAnyWebRequestsInFlight();
                    if (anyWebRequestsInFlight)
                    {
                        isWebRequestDetected = true;
                    }

                    // The script decides whether detection is still changing, given whether
                    // requests are in flight; while it says continue, the time-based waits below
                    // are not consulted.
                    var shouldContinue = await ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.ShouldContinueWebSelect(context.TargetNode, anyWebRequestsInFlight), token);
                    if (shouldContinue)
                    {
                        return false;
                    }

                    // Wait for more, if dropdown not expanded yet.
                    // Also wait for more, if there is another web request in flight.
                    if (shouldWaitForRequestDebounce)
                    {
                        // Example: with DropdownMaxExpandTimeoutMs of 2000, a dropdown that never
                        // reports expanded keeps polling until 2000 ms have passed. Once it does
                        // report expanded, that pass still returns false, and the next pass where
                        // the script says stop ends the loop.
                        if (formElementType == FormElementType.Dropdown)
                        {
                            if (!hasDropdownExpanded && stopwatch.ElapsedMilliseconds < maxDropdownExpandTimeout)
                            {
                                hasDropdownExpanded = await ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.HasDropdownExpanded(context.TargetNode), token);
                                if (hasDropdownExpanded)
                                {
                                    formElementType = FormElementType.Dropdown;
                                }

                                return false;
                            }
                        }
                        else if (stopwatch.ElapsedMilliseconds < debounceTimeoutMs)
                        {
                            return false;
                        }
                    }

                    _logger?.Debug?.Write($"Stop item detection: isWebRequestDetected: {isWebRequestDetected}, elapsedMs: {stopwatch.ElapsedMilliseconds}, iterationCount: {iterationCount}");
                    return true;
                }
                catch (InvalidNodeException)
                {
                    // Only records the failure and stops the loop; the exception is raised again
                    // after the loop ends.
                    isTargetNodeInvalid = true;
                    _logger?.Debug?.Write("Item detection failed due to invalid target node. Refreshing it from focus failed.");
                    return true;
                }
            }, maxIterationTimeoutMs, 0, null, false, true);

            // Raised after the loop so the caller receives InvalidNodeException instead of a
            // result.
            if (isTargetNodeInvalid)
            {
                throw new InvalidNodeException();
            }

            return isWebRequestDetected;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Matches the source value or values against the detected item texts: all Values when the list
    /// is multi-selectable and Values is set, otherwise the single Value. One matching request per
    /// text runs concurrently, and empty answers and duplicates are dropped.
    /// </summary>
    private async Task<string[]> GetSemanticMatchItemsAsync(IExecutionContext context, WebDropDownDetectionResult detectionResult, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            var settings = context.Matching.SourceElement;
            var texts =
                detectionResult.IsMultiSelectable && settings.Values is not null ? settings.Values : new[] { settings.Value };

            // Exact matching is requested only for a single text, and a null Options counts as
            // enabled.
            var enableExactMatch = (context.Options?.IsSemanticValueMatchingEnabled ?? true) && texts.Length == 1;
            var textTargets = detectionResult.Items.Select(item => item.ItemText).ToArray();
            var tasks = new Task<string>[texts.Length];

            for (var index = 0; index < texts.Length; index++)
            {
                var text = texts[index];
                var valueMatchingRequest = context.CreateValueMatchingRequest(text, textTargets, enableExactMatch);
                tasks[index] = _textMatchingService.GetSemanticMatchAsync(valueMatchingRequest, token);
            }

            // WaitAsync lets cancellation end the wait even while requests are still running;
            // Distinct collapses cases like two source values both matched to the same item text.
            var results = (await Task.WhenAll(tasks).WaitAsync(token)).Where(item => !item.IsNullOrEmpty()).Distinct().ToArray();
            return results;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// For single selection, returns the node of the first detected item whose text was matched.
    /// For multi-selection, returns nodes for items whose state must change: matched but
    /// unselected, and selected but unmatched. Example: items A (selected), B and C with B matched
    /// give the nodes for A and B.
    /// </summary>
    private async Task<List<IUiNodeX>> GetNodesToSelectAsync(IExecutionContext context, WebDropDownDetectionResult detectionResult, string[] selectedItems, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            // Need to do this search, because the default app in context does not have access to iframe's content. An iframe may be the root parent of the target node.
            var parentNode = _driverService.GetFrameParent(context.TargetNode) ?? context.TargetApp;

            perfLogger.Debug?.Write("Finished searching for parent node.");

            var nodes = new List<IUiNodeX>();
            if (!detectionResult.IsMultiSelectable)
            {
                // The first item in detection order wins, not the first matched text.
                var index = Array.FindIndex(detectionResult.Items, item => selectedItems.Contains(item.ItemText));
                if (index == -1)
                {
                    perfLogger.Debug?.Write("Unable to find item in array.");
                    return nodes;
                }

                var node = await GetItemNodeAsync(parentNode, index, detectionResult.Id, token);
                nodes.Add(node);
                return nodes;
            }

            for (var i = 0; i < detectionResult.Items.Length; i++)
            {
                var item = detectionResult.Items[i];
                if (selectedItems.Contains(item.ItemText))
                {
                    if (!item.IsSelected)
                    {
                        var node = await GetItemNodeAsync(parentNode, i, detectionResult.Id, token);
                        nodes.Add(node);
                    }
                }
                else
                {
                    if (item.IsSelected)
                    {
                        var node = await GetItemNodeAsync(parentNode, i, detectionResult.Id, token);
                        nodes.Add(node);
                    }
                }
            }

            return nodes;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Finds the item element tagged with the run id and item index, for example run "r1" and index
    /// 3 give "r1:3", waiting for complete readiness and on-screen visibility; returns null when
    /// nothing matches.
    /// </summary>
    private async Task<IUiNodeX> GetItemNodeAsync(IUiNodeX parentNode, int index, string runId, CancellationToken token)
    {
        var itemId = $"{runId}:{index}";
        var selector = new PartialSelectorData
        {
            Selector = $"<webctrl shadowhostid='*' data-uipath-semantic-item-id='{itemId}' />", FindAll = false,
        };

        var multiMatches = await _driverAsyncService.MultiFindAsync(parentNode, new ISelectorData[] { selector }, NWaitForReady.COMPLETE, NElementVisibility.ON_SCREEN, token: token);
        _logger.Debug?.Write("Finished searching for item node.");

        var nodes = multiMatches.GetNodes();
        if (nodes is null || nodes.Length == 0)
        {
            _logger.Debug?.Write("No node found for item.");
            return null;
        }

        return nodes[0];
    }

    /// <summary>
    /// Asks the script for the currently detected items and checks whether one matches the source
    /// element's single Value.
    /// </summary>
    private async Task<bool> HasExactMatchAsync(IExecutionContext context, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            var items = await ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.GetDetectedItems(context.TargetNode), token);
            perfLogger.Debug?.Write($"Finished getting detect items. Count: {items.Length}.");

            var hasExactMatch = items.GetMatchingItem(context.Matching.SourceElement.Value) is not null;
            perfLogger.Debug?.Write($"Finished searching for exact match. Result: {hasExactMatch}.");

            return hasExactMatch;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Only Dropdown form elements are affected: detected items mark the input as Autocomplete, no
    /// items with a non-lazy result mark it Standard, and no items with a lazy result leave the
    /// cached type unchanged.
    /// </summary>
    private static void CacheInputTypeIfNeeded(IExecutionContext context, WebDropDownDetectionResult result)
    {
        if (result is null || context.GetFormElementType() != FormElementType.Dropdown)
        {
            return;
        }

        var isAutoComplete = !result.Items.IsNullOrEmpty();
        if (isAutoComplete)
        {
            context.SetFormInputType(FormInputType.Autocomplete);
        }

        if (!isAutoComplete && !result.IsLazy)
        {
            context.SetFormInputType(FormInputType.Standard);
        }
    }

    /// <summary>
    /// Prefers clicking an empty point inside the form root node of the matched target element,
    /// offset from its top-left; otherwise clicks the center of the focus target the script picks.
    /// Returns false only when neither yields a node, and exceptions propagate to
    /// TryClearFocusAsync.
    /// </summary>
    private async Task<bool> TryClearFocusInBrowser(
        IExecutionContext context,
        CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            IUiNodeX focusTarget = default;
            var clickOffsetPosition = NPosition.Center;
            var clickOffsetX = 0;
            var clickOffsetY = 0;

            if (context.Matching.TargetElement.TryGetRawUiNodeElement(out var targetElement) &&
                targetElement is DOMRawUiNodeElement {FormRootNode: { } rootNode})
            {
                perfLogger.Debug?.Write("Found target element with form root node.");

                var emptyPoint = await ExecuteWithCancellationScope(rootNode, () => _jsRunner.GetEmptyPointInTarget(rootNode, 20, 20), token);
                perfLogger.Debug?.Write("Finished getting empty point in target.");

                // An empty point means the script found no free spot, so the script-chosen focus
                // target below is used instead.
                if (!emptyPoint.IsEmpty)
                {
                    focusTarget = rootNode;
                    clickOffsetPosition = NPosition.TopLeft;
                    clickOffsetX = emptyPoint.X;
                    clickOffsetY = emptyPoint.Y;
                }
            }

            // Runs only when the empty-point path did not set focusTarget.
            focusTarget ??= await ExecuteWithCancellationScope(context.TargetNode, () => _jsRunner.GetFocusTarget(context.TargetApp, context.TargetNode), token);
            perfLogger.Debug?.Write("Finished getting focus target.");

            if (focusTarget is null)
            {
                return false;
            }

            var animationStartTimeUTC = DateTime.UtcNow;
            var options = new ClickData
            {
                ClickType = NClickType.SingleClick,
                InputMethod = context.InputMethod,
                MouseButton = NMouseButton.LeftButton,
                NodeX = focusTarget,
                OffsetPosition = clickOffsetPosition,
                OffsetX = clickOffsetX,
                OffsetY = clickOffsetY,
                CursorMotionType = CursorMotionType.Smooth
            };

            await _activityActionService.ClickAsync(options, token);

            await _executionUtilsService.WaitForAnimationAsync(context, animationStartTimeUTC, token);

            return true;
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    /// <summary>
    /// Runs one script-runner call inside a UiNodeCancellationScope bound to the given node and
    /// token; the scope is disposed after the awaited call completes or throws.
    /// </summary>
    private async Task<T> ExecuteWithCancellationScope<T>(IUiNodeX rootNode, Func<Task<T>> func, CancellationToken token)
    {
        using (new UiNodeCancellationScope(rootNode, MaxTimeoutIfInvalidElement, token))
        {
            return await func();
        }
    }

    /// <summary>
    /// Sends a Ctrl key-down, "a", Ctrl key-up sequence to select all text in the node, then pauses
    /// 10 ms before the caller reads the focus info again.
    /// </summary>
    private async Task ProceedMultiLineSelectionAsync(IUiNodeX node, InputMethod inputMethod, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger();
        perfLogger.StepStart();

        try
        {
            var optionsMultiLine = ActivityActionHelpers.GetTypeIntoData(node, inputMethod, "[d(ctrl)]a[u(ctrl)]");
            await _activityActionService.TypeIntoAsync(optionsMultiLine, token);
            await Task.Delay(10, token);
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }
}
