/*
 * Declares resetting collected execution data and asynchronously sending one field's result for an
 * execution id, with an optional target app node.
 */
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExecutionDataCollectionService
{
    void ResetDataCollection();
    Task SendFieldExecutionDataCollection(
        Guid executionId,
        FieldExecutionResult result,
        IUiNodeX? targetApp);
}
