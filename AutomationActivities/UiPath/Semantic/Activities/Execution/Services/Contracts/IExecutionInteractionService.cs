/*
 * Contract for visibility and popup checks. It tells whether a node shows in the app content, and
 * it waits for a popup to disappear, either generally or for a given target node.
 */
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Execution.Services.Contracts;

internal interface IExecutionInteractionService
{
    Task<bool> IsElementVisibleInAppContentAsync(IUiNodeX targetNode);
    
    Task<bool> WaitPopupDisappearAsync(IExecutionContext context, IUiNodeX targetNode, CancellationToken token);

    Task<bool> WaitPopupDisappearAsync(IExecutionContext context, CancellationToken token);
}
