/*
 * Callback passed to IExecutionActionService.SelectWebItemAsync to tailor web dropdown selection.
 * Its flags cover request debounce, clearing before typing, item virtualization and multi-select
 * support. Its methods open the dropdown for a run id and select one option or a list of options.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Execution.Services.Contracts;

internal interface IWebDropdownSelectCallback
{
    bool ShouldWaitForRequestDebounce { get; }
    bool ClearBeforeTyping { get; }
    bool UsesItemVirtualization { get; }
    bool IsMultiSelectSupported { get; }

    Task<DropdownOpenResult> OpenDropdownAsync(IExecutionContext context, string runId, CancellationToken token);

    Task<bool> SelectOptionAsync(IUiNodeX dropdownOption, IExecutionContext context, CancellationToken token);

    Task<bool> SelectOptionsAsync(List<IUiNodeX> dropdownOptions, IExecutionContext context, CancellationToken token);
}
