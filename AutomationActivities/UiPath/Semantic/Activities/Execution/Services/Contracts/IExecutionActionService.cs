/*
 * Contract for low-level UI actions during form execution: opening dropdowns, clearing focus,
 * typing, clicking, checking and selecting web dropdown items. Typing and clicking each have a
 * second overload that adds a position with X and Y offsets. SelectWebItemAsync hands the
 * dropdown-specific steps to an IWebDropdownSelectCallback.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Execution.Services.Contracts;

internal interface IExecutionActionService
{
    Task<bool> TryOpenDropDownAsync(IExecutionContext context, CancellationToken token);
    Task TryClearFocusAsync(IExecutionContext context, CancellationToken token);
    Task<bool> TypeAsync(IExecutionContext context, string value, TypeOptions options, CancellationToken token);

    /// <summary>
    /// Same as the three-argument TypeAsync, plus a click position and its X and Y offsets.
    /// </summary>
    Task<bool> TypeAsync(IExecutionContext context,
        string value,
        TypeOptions options,
        NPosition clickPosition,
        float offsetX,
        float offsetY,
        CancellationToken token);

    Task<bool> ClickAsync(IUiNodeX node, InputMethod inputMethod, CancellationToken token);

    Task<bool> ClickAsync(IUiNodeX node, InputMethod inputMethod,
        NPosition offsetPosition, float offsetX, float offsetY,
        CancellationToken token);

    Task<bool> CheckAsync(IExecutionContext context,
        CancellationToken token);
    Task<WebDropDownSelectionResult> SelectWebItemAsync(IExecutionContext context, IWebDropdownSelectCallback callback, CancellationToken token);
}

/// <summary>
/// Flags for TypeAsync that can be combined.
/// </summary>
[Flags]
internal enum TypeOptions
{
    None = 0,
    ClickBefore = (1 << 0),
    Overwrite = (1 << 1),

    /// <summary>
    /// All equals ClickBefore|Overwrite, which is 1|2 = 3.
    /// </summary>
    All = ClickBefore | Overwrite
}
