/*
 * Selects a value in a NetSuite dropdown in a browser, taking one of three paths by the select
 * type in the framework info: plain select, multi-select or popup select. The plain and multi
 * paths read the item texts through the script runner, ask the matching service for the best
 * semantic match, check that the match is one of those texts, and have the script runner select
 * it. The popup path clicks the field, types the source value and polls the popup state. It then
 * reads the options under a fresh search id, matches one, finds its node by a selector built from
 * that id and the option's index, and clicks it. Each path turns HttpServiceException into
 * ServiceUnavailable, and sends any other exception to telemetry before returning Fail; the entry
 * method then clears focus and throws when the result is Fail.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Strategies;

[ExecutionStrategy("NetSuiteSelectItemStrategy.V1")]
internal class NetSuiteSelectItemStrategy : BaseStrategy
{
    /// <summary>
    /// The base class also receives the action service; this class keeps its own reference for the
    /// focus clearing done after every selection attempt.
    /// </summary>
    private readonly IExecutionActionService _executionActionService;
    private readonly ITextItemMatchingService _textItemMatchingService;
    private readonly ISemanticTelemetryService _telemetryService;
    private readonly ISemaJsRunnerService _semaJsRunnerService;
    private readonly IActivityActionService _activityActionService;
    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;

    public NetSuiteSelectItemStrategy(
        IExecutionActionService executionActionService,
        ISemaJsRunnerService semaJsRunnerService,
        IActivityActionService activityActionService,
        ISemanticTelemetryService telemetryService,
        ITextItemMatchingService textItemMatchingService,
        IDriverAsyncService driverAsyncService,
        IDriverService driverService,
        IExecutionInteractionService executionInteractionService,
        IDOMExtractLiveValueService liveValueService) : base(executionActionService,
        executionInteractionService,
        liveValueService)
    {
        _executionActionService = executionActionService;
        _activityActionService = activityActionService;
        _semaJsRunnerService = semaJsRunnerService;
        _telemetryService = telemetryService;
        _textItemMatchingService = textItemMatchingService;
        _driverAsyncService = driverAsyncService;
        _driverService = driverService;
    }

    protected override async Task<SemanticResultCode> ExecuteAsyncInternal(
        IExecutionContext context,
        CancellationToken token)
    {
        // These checks run before any UI action, so an unsuitable or already cancelled context
        // returns IncompatibleStrategy without touching the page.
        if (!context.IsBrowser
            || context.GetFrameworkType() != DOMFrameworkType.NetSuite
            || token.IsCancellationRequested)
        {
            return SemanticResultCode.IncompatibleStrategy;
        }

        // With no NetSuite framework info on the context, the field is handled as a plain single
        // select.
        NetSuiteSelectType selectType = NetSuiteSelectType.Select;
        if (context.TryGetFrameworkInfo(out NetSuiteFrameworkInfo info))
        {
            selectType = info.SelectType;
        }

        // Stays Fail if the select type matches none of the cases below, and that Fail leads to
        // the exception thrown after clearing focus.
        SemanticResultCode result = SemanticResultCode.Fail;

        switch (selectType)
        {
            case NetSuiteSelectType.Select:
                result = await TryExecuteSimpleDropdownAsync(context, token);
                break;
            
            case NetSuiteSelectType.MultiSelect:
                result = await TryExecuteMultiDropdownAsync(context, token);
                break;

            case NetSuiteSelectType.PopupSelect:
                result = await TryExecutePopupDropdownAsync(context, token);
                // Checked before the fallback so no typing happens once cancellation has been
                // requested.
                token.ThrowIfCancellationRequested();

                // Any non-success result, including ServiceUnavailable, triggers the fallback of
                // typing empty text into the target. The result itself is not changed, so a Fail
                // still throws below.
                if (!result.IsSuccesfull())
                {
                    // fallback: perform a simple typeInto action 
                    await _activityActionService.TypeIntoAsync(
                        ActivityActionHelpers.GetTypeIntoData(context.TargetNode, inputMethod: InputMethod.Default, text: string.Empty, offsetPosition: NPosition.Center),
                        token
                    );
                }
                break;
        }

        // Focus is cleared for every result that reaches here, failures included, and before the
        // exception is thrown.
        token.ThrowIfCancellationRequested();
        await _executionActionService.TryClearFocusAsync(context, token);

        // Only Fail throws. ServiceUnavailable is returned as a code to the caller.
        if (result == SemanticResultCode.Fail)
        {
            throw new FrameworkExecutionException(DOMFrameworkType.NetSuite);
        }
        
        return result;
    }

    private async Task<SemanticResultCode> TryExecuteSimpleDropdownAsync(
        IExecutionContext context,
        CancellationToken token)
    {
        try
        {
            // The item texts read here are also the whitelist checked against the match below.
            var items = await _semaJsRunnerService.GetNetSuiteDropdownItems(context.TargetNode);

            if (items.IsNullOrEmpty() || token.IsCancellationRequested) return SemanticResultCode.Fail;
            
            var valueMatchingRequest = context.CreateValueMatchingRequest(items);
            string bestMatch = await _textItemMatchingService.GetSemanticMatchAsync(valueMatchingRequest, token);

            // The match must equal one of the read texts exactly, because that text is sent back
            // to the page to select. For example, with items "Open" and "Closed", a match of
            // "open" fails here.
            if (bestMatch.IsNullOrEmpty() || !items.Contains(bestMatch) || token.IsCancellationRequested)
            {
                return SemanticResultCode.Fail;
            }

            bool success = await _semaJsRunnerService.SelectNetSuiteDropdownItem(context.TargetNode, bestMatch);

            return success ? SemanticResultCode.Success : SemanticResultCode.Fail;
        }
        catch (HttpServiceException)
        {
            return SemanticResultCode.ServiceUnavailable;
        }
        catch (Exception exception)
        {
            // Telemetry is sent without awaiting, and control falls through to the Fail return
            // after the catch blocks.
            _telemetryService.SendExceptionAsync(exception).DoNotAwait();
        }

        return SemanticResultCode.Fail;
    }
    
    /// <summary>
    /// Mirrors the single-select flow but uses the multi-select script calls. Only one
    /// best-matching item is selected per call.
    /// </summary>
    private async Task<SemanticResultCode> TryExecuteMultiDropdownAsync(
        IExecutionContext context,
        CancellationToken token)
    {
        try
        {
            var items = await _semaJsRunnerService.GetNetSuiteMultiDropdownItems(context.TargetNode);

            if (items.IsNullOrEmpty() || token.IsCancellationRequested) return SemanticResultCode.Fail;

            var valueMatchingRequest = context.CreateValueMatchingRequest(items);
            string bestMatch = await _textItemMatchingService.GetSemanticMatchAsync(valueMatchingRequest, token);

            if (bestMatch.IsNullOrEmpty() || !items.Contains(bestMatch) || token.IsCancellationRequested)
            {
                return SemanticResultCode.Fail;
            }

            bool success = await _semaJsRunnerService.SelectNetSuiteMultiDropdownItem(context.TargetNode, bestMatch);

            return success ? SemanticResultCode.Success : SemanticResultCode.Fail;
        }
        catch (HttpServiceException)
        {
            return SemanticResultCode.ServiceUnavailable;
        }
        catch (Exception exception)
        {
            _telemetryService.SendExceptionAsync(exception).DoNotAwait();
        }

        return SemanticResultCode.Fail;
    }

    private async Task<SemanticResultCode> TryExecutePopupDropdownAsync(
        IExecutionContext context,
        CancellationToken token)
    {
        try
        {
            // The field is clicked first so that the typed text goes into it.
            await _activityActionService.ClickAsync(ActivityActionHelpers.GetClickData(context.TargetNode, inputMethod: InputMethod.Default, offsetPosition: NPosition.Center), token);
    
            if (token.IsCancellationRequested) return SemanticResultCode.Fail;

            string text = context.Matching.SourceElement.Value;

            // A blank source value needs no search, so the click alone counts as success.
            if (string.IsNullOrWhiteSpace(text))
            {
                return SemanticResultCode.Success;
            }

            await _activityActionService.TypeIntoAsync(
                ActivityActionHelpers.GetTypeIntoData(context.TargetNode, inputMethod: InputMethod.Default, text: text, offsetPosition: NPosition.Center),
                token
            );
    
            if (token.IsCancellationRequested) return SemanticResultCode.Fail;
    
            // Typing can start a search, and this waits until the popup reports a state other than
            // Searching.
            var popupState = await WaitForPopupStateChangeAsync(context, token);

            if (token.IsCancellationRequested) return SemanticResultCode.Fail;

            // Completed means typing settled the field, so no list pick is needed. None and
            // Invalid fail. Any other state goes on to read the options.
            if (popupState == NetSuitePopupDropdownState.Completed) return SemanticResultCode.Success;
            if (popupState is NetSuitePopupDropdownState.None or NetSuitePopupDropdownState.Invalid) return SemanticResultCode.Fail;

            // A new id per run means the selector built below can only refer to options read in
            // this run.
            var currentPopupSearchId = Guid.NewGuid().ToString();
            var options = await _semaJsRunnerService.GetNetSuitePopupDropdownItems(context.TargetNode, currentPopupSearchId);
            
            if (options.IsNullOrEmpty() || token.IsCancellationRequested) return SemanticResultCode.Fail;

            var valueMatchingRequest = context.CreateValueMatchingRequest(options);
            
            string selectedOption = await _textItemMatchingService.GetSemanticMatchAsync(valueMatchingRequest, token);

            if (string.IsNullOrWhiteSpace(selectedOption)) return SemanticResultCode.Fail;
            
            // The search for the chosen option is scoped to the target's frame parent, or to the
            // whole app when there is none.
            var parent = _driverService.GetFrameParent(context.TargetNode) ?? context.TargetApp;
            
            if (string.IsNullOrWhiteSpace(selectedOption)) return SemanticResultCode.Fail;
            
            // Takes the first exact match. With options "A", "B", "A" and a match of "A", the
            // index is 0 and the item id becomes "<guid>:0".
            int selectedOptionIndex = Array.IndexOf(options, selectedOption);
            
            if (selectedOptionIndex == -1) return SemanticResultCode.Fail;
            
            string selectedItemId = $"{currentPopupSearchId}:{selectedOptionIndex}";
            ISelectorData selectedItemData = new PartialSelectorData
            {
                Selector = $"<webctrl data-uipath-semantic-item-id='{selectedItemId}' />",
                FindAll = false
            };

            // Waits for the page to be fully ready and the element to be fully visible. FindAll is
            // false, so at most the first match is wanted.
            var findResult = await _driverAsyncService.MultiFindAsync(parent,
                new[]
                {
                    selectedItemData
                },
                NWaitForReady.Complete,
                NElementVisibility.Full,
                token: token);

            var selectedItemNodes = findResult.GetNodes();

            // An empty find result means the tagged option could not be located, so nothing is
            // clicked.
            if (selectedItemNodes == null || selectedItemNodes.Length == 0) return SemanticResultCode.Fail;
            
            if (token.IsCancellationRequested) return SemanticResultCode.Fail;

            // Clicking the option node performs the actual popup selection.
            await _activityActionService.ClickAsync(ActivityActionHelpers.GetClickData(selectedItemNodes[0], inputMethod: InputMethod.Default, offsetPosition: NPosition.Center), token);
    
            if (token.IsCancellationRequested) return SemanticResultCode.Fail;
    
            return SemanticResultCode.Success;
        }
        catch (HttpServiceException)
        {
            return SemanticResultCode.ServiceUnavailable;
        }
        catch (Exception exception)
        {
            _telemetryService.SendExceptionAsync(exception).DoNotAwait();
        }

        return SemanticResultCode.Fail;
    }

    private async Task<NetSuitePopupDropdownState> WaitForPopupStateChangeAsync(
        IExecutionContext context,
        CancellationToken token)
    {
        // Stays None if the loop exits through cancellation before any state is read, and the
        // caller treats None as Fail.
        NetSuitePopupDropdownState state = NetSuitePopupDropdownState.None;

        // Retry until it's in an expected end state
        await Retry<bool>.DoAsync(async () =>
        {
            if (token.IsCancellationRequested)
            {
                // Returning true ends the retry loop at once on cancellation. The caller checks
                // the token right after.
                return true;
            }

            // The 20 ms pause spaces the state polls. Task.Delay throws if the token is cancelled
            // during the wait.
            await Task.Delay(20, token);
            state = await _semaJsRunnerService.GetNetSuitePopupDropdownState(context.TargetNode);

            // If state is searching then we need to wait until that finishes
            return state != NetSuitePopupDropdownState.Searching;
        });

        // This is the last state read. If the loop stops while it is still Searching, the caller
        // goes on to read the options as if the search had settled.
        return state;
    }
}
