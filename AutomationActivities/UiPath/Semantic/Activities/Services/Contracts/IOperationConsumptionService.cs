/*
 * Declares asynchronous usage accounting per SemanticFeature: starting an operation given the last
 * operation id, consuming an operation by id, and checking whether it can be consumed, the last
 * two returning a ConsumptionResult.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IOperationConsumptionService
{
    Task<StartOperationResult> StartOperationAsync(
        SemanticFeature feature,
        string lastOperationId,
        CancellationToken token);

    Task<ConsumptionResult> ConsumeOperationAsync(
        SemanticFeature feature,
        string operationId,
        CancellationToken token);

    Task<ConsumptionResult> CanConsumeOperationAsync(
        SemanticFeature feature,
        string operationId,
        CancellationToken token);
}
