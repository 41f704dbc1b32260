/*
 * Selects an item in a browser dropdown by passing itself as the callback to
 * ExecutionActionService.SelectWebItemAsync, which calls back into OpenDropdownAsync and
 * SelectOptionAsync or SelectOptionsAsync. A run first opens the dropdown by typing search text
 * taken from the source value. If that selection does not succeed, it clears focus and runs the
 * selection again with a click to open. The expand method and the editable flag are reset at the
 * start of each run and changed by the open callbacks during it. The retry check then compares the
 * resulting value with the initial one and with the items the last selection matched.
 */
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Utils;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Models;
namespace UiPath.Semantic.Activities.Execution.Strategies;

[ExecutionStrategy("GenericWebSelectItemStrategy.V1")]
internal class GenericWebSelectItemStrategy : BaseStrategy, IWebDropdownSelectCallback
{
    private const int DropdownExpandedRetryCount = 5;
    private const int DropdownExpandedDelayBetweenRetries = 100;
    /// <summary>
    /// An autocomplete gets a single expansion check, while a Dropdown form element gets
    /// DropdownExpandedRetryCount checks.
    /// </summary>
    private const int AutocompleteExpandedRetryCount = 1;
    private readonly IExecutionUtilsService _executionUtilsService;
    /// <summary>
    /// Chooses how OpenDropdownAsync opens the list. TypeToOpenDropdownAsync can switch it to Click
    /// in the middle of a run.
    /// </summary>
    private DropdownExpandMethod _dropdownExpandMethod;
    /// <summary>
    /// Set only when typing the search text succeeded. It makes ShouldWaitForRequestDebounce true
    /// even after the expand method changes.
    /// </summary>
    private bool _isEditableDropdown = false;
    /// <summary>
    /// Kept after the run so ShouldRetryAsync can read the items the last selection matched.
    /// </summary>
    private WebDropDownSelectionResult? _selectionResult;
    private readonly ITaggedLogger _logger;

    public GenericWebSelectItemStrategy(
        IExecutionActionService executionActionService,
        IExecutionUtilsService executionUtilsService,
        IActivityActionService activityActionService,
        IDriverService driverService,
        IDriverAsyncService driverAsyncService,
        ISemaJsRunnerService jsRunner,
        IExecutionInteractionService executionInteractionService,
        IDOMExtractLiveValueService liveValueService,
        ITaggedLoggerFactory factory) : base(executionActionService, executionInteractionService, liveValueService)
    {
        _executionUtilsService = executionUtilsService;
        ExecutionActionService = executionActionService;
        ActivityActionService = activityActionService;
        DriverService = driverService;
        DriverAsyncService = driverAsyncService;
        JsRunner = jsRunner;
        _logger = factory.Create<GenericWebSelectItemStrategy>();
    }

    protected IExecutionActionService ExecutionActionService { get; }
    protected IActivityActionService ActivityActionService { get; }
    protected IDriverService DriverService { get; }
    protected IDriverAsyncService DriverAsyncService { get; }
    protected ISemaJsRunnerService JsRunner { get; }
    /// <summary>
    /// A debounce wait applies whenever text was typed to open the list, because the options may
    /// depend on that text.
    /// </summary>
    public virtual bool ShouldWaitForRequestDebounce => _dropdownExpandMethod == DropdownExpandMethod.TypeInto || _isEditableDropdown;
    public virtual bool ClearBeforeTyping => true;
    protected override int MaxRetryCount => 2;
    public virtual bool UsesItemVirtualization => false;
    public virtual bool IsMultiSelectSupported => true;
    /// <summary>
    /// When true and a click point exists, the dropdown is opened first and then typed into without
    /// a ClickBefore.
    /// </summary>
    protected virtual bool UseClickPointOnlyWhenAvailable => false;

    protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
    {
        // Only browser contexts are handled; any other context fails at once.
        if (!context.IsBrowser)
        {
            return SemanticResultCode.Fail;
        }

        // Reset on every run, because RetryAsync reruns this method on the same instance with the
        // state left by the previous run.
        _dropdownExpandMethod = DropdownExpandMethod.TypeInto;
        _isEditableDropdown = false;

        _selectionResult = await ExecutionActionService.SelectWebItemAsync(context, this, token);
        // The click attempt runs only when typing was the last open method. If typing already fell
        // back to Click because the list expanded, the selection is not repeated.
        if (!_selectionResult.ResultCode.IsSuccesfull() && _dropdownExpandMethod != DropdownExpandMethod.Click)
        {
            // Clears the typed text and open list state before the click attempt.
            await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ExecutionActionService.TryClearFocusAsync(context, token));
            _dropdownExpandMethod = DropdownExpandMethod.Click;
            _selectionResult = await ExecutionActionService.SelectWebItemAsync(context, this, token);
        }

        // Focus is cleared after either attempt, whatever the result.
        await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ExecutionActionService.TryClearFocusAsync(context, token));
        return _selectionResult.ResultCode;
    }

    protected override Task<bool> ShouldRetryAsync(IExecutionContext context, FieldExecutionResult result, CancellationToken token)
    {
        // An invalid target value never triggers a retry.
        if (!result.TargetValue.IsValid)
        {
            return Task.FromResult(false);
        }

        // A retry is wanted only when the value appears unchanged. That is excused if the initial
        // value was itself among the matched items. For example, initial "Red" with matched
        // ["Red"] gives no retry, while matched ["Blue"] does.
        var shouldRetry = result.TargetValue.Value.IsEquivalent(result.InitialTargetValue);
        if (shouldRetry)
        {
            shouldRetry = _selectionResult?.MatchedItems?.Contains(result.InitialTargetValue) != true;
        }

        return Task.FromResult(shouldRetry);
    }

    /// <summary>
    /// A retry reruns the whole type-then-click sequence.
    /// </summary>
    protected override Task<SemanticResultCode> RetryAsync(IExecutionContext context, IRetryContext retryContext, CancellationToken token) => ExecuteAsyncInternal(context, token);

    /// <summary>
    /// Any value other than Click or TypeInto, including None, reports Failed.
    /// </summary>
    public virtual Task<DropdownOpenResult> OpenDropdownAsync(IExecutionContext context, string runId, CancellationToken token) =>
        _dropdownExpandMethod switch
        {
            DropdownExpandMethod.Click => ClickToOpenDropdownAsync(context, runId, token),
            DropdownExpandMethod.TypeInto => TypeToOpenDropdownAsync(context, runId, token),
            _ => Task.FromResult(DropdownOpenResult.Failed)
        };

    private async Task<DropdownOpenResult> ClickToOpenDropdownAsync(IExecutionContext context, string runId, CancellationToken token)
    {
        if (!await ExecutionActionService.TryOpenDropDownAsync(context, token))
        {
            return DropdownOpenResult.Failed;
        }

        return DropdownOpenResult.Opened;
    }

    private async Task<DropdownOpenResult> TypeToOpenDropdownAsync(IExecutionContext context, string runId, CancellationToken token)
    {
        // Uses the first line or tab-separated segment of at least two characters. "A\nBlue" gives
        // "Blue". If no segment qualifies, the result is null and the open fails.
        var searchText = GetSelectItemSearchText(context.Matching.SourceElement.Value);
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return DropdownOpenResult.Failed;
        }

        bool result;
        if (UseClickPointOnlyWhenAvailable && context.TryGetClickPointInfo(out var _))
        {
            // Only Overwrite is used here, because TryOpenDropDownAsync has already clicked the
            // element.
            var options = ClearBeforeTyping ? TypeOptions.Overwrite : TypeOptions.None;
            result = await ExecutionActionService.TryOpenDropDownAsync(context, token)
                && await _executionUtilsService.ExecuteWithRefreshAsync(context, () => ExecutionActionService.TypeAsync(context, searchText, options, token));
        }
        else
        {
            // ClickBefore focuses the field by clicking before typing.
            var typeOptions = ClearBeforeTyping ? TypeOptions.ClickBefore | TypeOptions.Overwrite : TypeOptions.ClickBefore | TypeOptions.None;
            result = await ExecutionActionService.TypeAsync(context, searchText, typeOptions, token);
        }

        if (!result)
        {
            // Falls back to locating an editable input inside the dropdown and typing into it
            // directly.
            result = await _executionUtilsService.ExecuteWithRefreshAsync(context, () => TypeIntoWebDropdownInputAsync(context, searchText, runId, token));
        }

        if (result)
        {
            _isEditableDropdown = true;
            return DropdownOpenResult.Opened;
        }

        // If typing failed entirely, the code checks whether the list expanded anyway. A Dropdown
        // form element is polled five times, and other types once.
        var retryCount = AutocompleteExpandedRetryCount;
        if (context.GetFormElementType() == FormElementType.Dropdown)
        {
            retryCount = DropdownExpandedRetryCount;
        }

        var dropdownExpanded = await _executionUtilsService.ExecuteWithRefreshAsync(context, async () =>
        {
            var isTargetNodeInvalid = false;
            var dropdownExpanded = await Retry<bool>.DoAsync(async () =>
            {
                try
                {
                    return await JsRunner.HasDropdownExpanded(context.TargetNode);
                }
                catch (InvalidNodeException)
                {
                    // The exception is caught inside the retried lambda and rethrown after the
                    // loop. This raises it once from the ExecuteWithRefreshAsync callback rather
                    // than inside Retry.
                    isTargetNodeInvalid = true;
                    return true;
                }
            },
            delayOptions: DropdownExpandedDelayBetweenRetries,
            retryCount: retryCount);

            if (isTargetNodeInvalid)
            {
                throw new InvalidNodeException();
            }

            return dropdownExpanded;
        });

        if (dropdownExpanded)
        {
            // The list opened without typed text, so later opens use Click. This also stops
            // ExecuteAsyncInternal from making a second, click-based attempt.
            _dropdownExpandMethod = DropdownExpandMethod.Click;
            return DropdownOpenResult.Opened;
        }

        return DropdownOpenResult.Failed;
    }

    public virtual async Task<bool> SelectOptionAsync(IUiNodeX dropdownOption, IExecutionContext context, CancellationToken token)
    {
        // Prefers the option's inner text element as the click target and falls back to the option
        // node itself.
        var optionNodeToClick = await TryGetSelectTextOption(dropdownOption);
        return await ExecutionActionService.ClickAsync(optionNodeToClick, context.InputMethod, token);
    }

    public virtual async Task<bool> SelectOptionsAsync(List<IUiNodeX> dropdownOptions, IExecutionContext context, CancellationToken token)
    {
        // Options are clicked in order. Individual click results are ignored, and the method
        // always returns true unless a call throws.
        foreach (var dropdownOption in dropdownOptions)
        {
            await SelectOptionAsync(dropdownOption, context, token);
        }

        return true;
    }

    private async Task<IUiNodeX> TryGetSelectTextOption(IUiNodeX dropdownOption)
    {
        var optionNodeToClick = dropdownOption;

        try
        {
            // A fresh runId marks the text element. The selector below looks for an element whose
            // attribute named by mark equals runId.
            var runId = Guid.NewGuid().ToString();
            var mark = await JsRunner.GetOptionTextElementAsync(dropdownOption, runId);
            // The search is scoped to the option's frame parent, or to its top parent when there
            // is none.
            var parentNode = await DriverAsyncService.GetFrameParentAsync(dropdownOption) ?? await DriverAsyncService.GetTopParentAsync(dropdownOption);
            if (parentNode is not null)
            {
                var optionTextNode = await DriverAsyncService.FindFirstDescendantAsync(
                    parentNode,
                    $"<webctrl {mark}='{runId}' shadowhostid='*' />",
                    shadowhostId: true);

                if (optionTextNode is not null)
                {
                    optionNodeToClick = optionTextNode;
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure while locating the text element falls back to clicking the option node.
            _logger.Error?.Write("Unable to find option text element. Fallback to option element.");
            _logger.Exception(ex);
        }

        return optionNodeToClick;
    }

    /// <param name="targetText">The target text, possible formed by multiple words on separate lines.</param>
    private static string GetSelectItemSearchText(string targetText) => targetText
        .Split(new char[] { '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries)
        .FirstOrDefault(w => w.Length >= 2);       
    
    private async Task<bool> TypeIntoWebDropdownInputAsync(IExecutionContext context, string value, string runId, CancellationToken token)
    {
        // The dropdown's editable element is classified. Invalid means there is nothing to type
        // into.
        WebEditableElementType inputType = await JsRunner.GetDropdownEditableElement(context.TargetNode);
        if (inputType == WebEditableElementType.Invalid)
        {
            return false;
        }

        // Found by the data-uipath-semantic-dropdown-editable-id attribute, which carries the same
        // runId given to OpenDropdownAsync.
        var inputElement = await GetWebDropdownInputAsync(context, runId, token);
        if (inputElement is null)
        {
            return false;
        }

        // A TextArea is emptied in multi-line mode, and any other input in single-line mode.
        var emptyFieldMode = inputType == WebEditableElementType.TextArea ? NEmptyFieldMode.MultiLine : NEmptyFieldMode.SingleLine;
        var typeOptions = ActivityActionHelpers.GetTypeIntoData(inputElement, context.InputMethod, value, emptyFieldMode);
        await ActivityActionService.TypeIntoAsync(typeOptions, token);

        // Reports true once TypeIntoAsync returns, with no check of the typed value.
        return true;
    }

    private async Task<IUiNodeX?> GetWebDropdownInputAsync(IExecutionContext context, string runId, CancellationToken token)
    {
        // The search is scoped to the target's frame parent, or to the whole target app outside
        // frames.
        var frameParentNode = DriverService.GetFrameParent(context.TargetNode) ?? context.TargetApp;
        var selectorData = new PartialSelectorData
        {
            Selector = $"<webctrl data-uipath-semantic-dropdown-editable-id='{runId}' />",
            FindAll = false
        };

        // A single selector with FindAll false and a zero timeout. Only the first element matching
        // at call time is used.
        var multiFindResponse = await DriverAsyncService.MultiFindAsync(frameParentNode, new ISelectorData[] { selectorData }, NWaitForReady.Complete, NElementVisibility.None, timeout: 0, token: token);
        var elements = multiFindResponse.GetNodes();
        if (elements is null || elements.Length == 0)
        {
            return null;
        }

        return elements[0];
    }

    /// <summary>
    /// None is only the default. OpenDropdownAsync treats it as a failed open.
    /// </summary>
    private enum DropdownExpandMethod
    {
        None,
        Click,
        TypeInto
    }
}
