/*
 * Contract for execution helpers: finding a web item by mark attribute and run id, reading
 * focused-input info, getting the focused node, waiting for animation, and running a delegate
 * through ExecuteWithRefreshAsync with or without a result.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Execution.Services.Contracts;

internal interface IExecutionUtilsService
{
    Task<IUiNodeX> FindWebItemAsync(IUiNodeX targetNode, string markAttribute, string runId, CancellationToken token);

    Task<WebInputInfo> TryGetFocusedInputInfoAsync(IUiNodeX targetNode, CancellationToken token);

    Task<T> ExecuteWithRefreshAsync<T>(IExecutionContext context, Func<Task<T>> func);

    Task ExecuteWithRefreshAsync(IExecutionContext context, Func<Task> func);
    IUiNodeX GetFocusedNode(IExecutionContext context);
    /// <summary>
    /// The start-time parameter is named as UTC, so callers pass a UTC DateTime.
    /// </summary>
    Task<bool> WaitForAnimationAsync(IExecutionContext context, DateTime animationStartTimeUTC, CancellationToken token);
}
