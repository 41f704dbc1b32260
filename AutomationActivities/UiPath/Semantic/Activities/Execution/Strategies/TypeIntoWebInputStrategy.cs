/*
 * Types a field's source value into a browser input, either directly or through the web dropdown
 * selection flow, and then decides from the value read back whether to retry. ExecuteAsyncInternal
 * picks the path with IsStandardInput. For other inputs it passes itself as the
 * IWebDropdownSelectCallback, so the selection service calls back into OpenDropdownAsync and
 * SelectOptionAsync. The selection outcome is kept in _selectionResult for ShouldRetryAsync, and
 * RetryAsync reruns the whole execution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Execution.Strategies;

[ExecutionStrategy("TypeIntoWebInputStrategy.V1")]
internal class TypeIntoWebInputStrategy : BaseStrategy, IWebDropdownSelectCallback
{
    private readonly IExecutionActionService _executionActionService;
    private readonly IExecutionUtilsService _executionUtilsService;

    /// <summary>
    /// Outcome of the latest dropdown selection; it stays null after a standard-input run, so
    /// ShouldRetryAsync then skips the matched-items check.
    /// </summary>
    private WebDropDownSelectionResult _selectionResult;

    public TypeIntoWebInputStrategy(
        IExecutionActionService executionActionService,
        IExecutionUtilsService executionUtilsService,
        IExecutionInteractionService executionInteractionService,
        IDOMExtractLiveValueService liveValueService
    ) : base(executionActionService, executionInteractionService, liveValueService)
    {
        _executionActionService = executionActionService;
        _executionUtilsService = executionUtilsService;
    }

    public bool ShouldWaitForRequestDebounce => true;
    public bool ClearBeforeTyping => true;
    public bool UsesItemVirtualization => false;
    /// <summary>
    /// Multi-select is reported as unsupported, in line with SelectOptionsAsync throwing.
    /// </summary>
    public bool IsMultiSelectSupported => false;

    protected override int MaxRetryCount => 2;

    protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
    {
        if (!context.IsBrowser)
        {
            return SemanticResultCode.IncompatibleStrategy;
        }

        // Reset first so that a standard-input run, or a retry, never sees matched items from an
        // earlier selection.
        _selectionResult = null;

        if (IsStandardInput(context))
        {
            await _executionActionService.TypeAsync(context, context.Matching.SourceElement.Value, TypeOptions.All, token);
        }
        else
        {
            _selectionResult = await _executionActionService.SelectWebItemAsync(context, this, token);
        }

        // Both paths end by clearing focus under ExecuteWithRefreshAsync before Success is
        // returned.
        await _executionUtilsService.ExecuteWithRefreshAsync(context, () => _executionActionService.TryClearFocusAsync(context, token));

        return SemanticResultCode.Success;
    }

    protected override Task<bool> ShouldRetryAsync(IExecutionContext context, FieldExecutionResult result, CancellationToken token)
    {
        if (!result.TargetValue.IsValid)
        {
            return Task.FromResult(false);
        }

        var retry = false;

        // When both values parse as floats, a retry is needed only if they differ by at least 1;
        // for example, expected 10 and read 10.4 give 0.4, so there is no retry.
        if (float.TryParse(result.SemanticTargetValue, out var semanticTargetValue) &&
            float.TryParse(result.TargetValue.Value, out var targetValue))
        {
            retry = Math.Abs(semanticTargetValue - targetValue) >= 1;
        }
        else
        {
            // Otherwise a retry is needed if the field still holds its initial value, unless the
            // last selection's matched items contain that initial value.
            retry = result.TargetValue.Value.IsEquivalent(result.InitialTargetValue);
            if (retry && _selectionResult?.MatchedItems != null)
            {
                retry = !_selectionResult.MatchedItems.Contains(result.InitialTargetValue);
            }
        }

        return Task.FromResult(retry);
    }

    protected override async Task<SemanticResultCode> RetryAsync(IExecutionContext context, IRetryContext retryContext, CancellationToken token)
    {
        var result = await ExecuteAsyncInternal(context, token);

        if (result.IsSuccesfull())
        {
            // Waits RetryCount times 50 ms, for example 50 ms on the first retry and 100 ms on the
            // second.
            await Task.Delay(retryContext.RetryCount * 50, token);
        }

        return result;
    }

    private bool IsStandardInput(IExecutionContext context)
    {
        // A missing bag entry defaults to Unknown and so counts as non-standard.
        var isStandardInput = context.TypedBag.Get<FormInputType>("FormInputType", FormInputType.Unknown) == FormInputType.Standard;

        if (context.Matching.TargetElement.TryGetRawUiNodeElement(out var nodeElement))
        {
            if (nodeElement.FrameworkType == DOMFrameworkType.SAP)
            {
                isStandardInput = false;
            }
        }

        // Checked last, so it overrides both the bag value and the SAP rule; a null Options counts
        // as false.
        if (context.Options?.EnforceStandardInput ?? false)
        {
            isStandardInput = true;
        }

        return isStandardInput;
    }

    /// <summary>
    /// Opens the dropdown by typing the whole source value; the boolean from TypeAsync maps to
    /// Opened or Failed.
    /// </summary>
    async Task<DropdownOpenResult> IWebDropdownSelectCallback.OpenDropdownAsync(IExecutionContext context, String runId, CancellationToken token)
    {
        var value = context.Matching.SourceElement.Value;
        var typed = await _executionActionService.TypeAsync(context, value, TypeOptions.All, token);
        return typed ? DropdownOpenResult.Opened : DropdownOpenResult.Failed;
    }

    async Task<bool> IWebDropdownSelectCallback.SelectOptionAsync(IUiNodeX dropdownOption, IExecutionContext context, CancellationToken token)
    {
        return await _executionActionService.ClickAsync(dropdownOption, context.InputMethod, token);
    }

    Task<bool> IWebDropdownSelectCallback.SelectOptionsAsync(List<IUiNodeX> dropdownOptions, IExecutionContext context, CancellationToken token)
    {
        throw new NotSupportedException();
    }
    
}
