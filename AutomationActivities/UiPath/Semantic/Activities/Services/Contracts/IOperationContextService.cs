/*
 * Declares an operation context service that is initialized with a strategy and exposes the same
 * current-context and scope calls as that strategy contract, plus a factory that builds sync or
 * async strategies from OperationContextParameters.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IOperationContextService
{
    void Initialize(IOperationContextStrategy strategy);

    OperationContext GetCurrentContext();

    IOperationScope CreateScope();
}

internal interface IOperationContextStrategy
{
    OperationContext GetCurrentContext();

    IOperationScope CreateScope();
}

internal interface IOperationContextStrategyFactory
{
    IOperationContextStrategy CreateSyncStrategy(OperationContextParameters parameters);

    IOperationContextStrategy CreateAsyncStrategy(OperationContextParameters parameters);
}
