/*
 * Implements IExecutionDataCollectionService with no effect: resetting does nothing, and sending
 * field execution data returns an already completed task without using its arguments.
 */
using System;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class ExecutionDataCollectionServiceNoImpl : IExecutionDataCollectionService
{
    public void ResetDataCollection()
    {
    }

    public Task SendFieldExecutionDataCollection(Guid executionId, FieldExecutionResult result, IUiNodeX targetApp)
    {
        return Task.CompletedTask;
    }
}
