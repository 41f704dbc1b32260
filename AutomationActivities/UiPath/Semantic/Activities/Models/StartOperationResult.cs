/*
 * Immutable result of starting an operation. Success carries an operation ID, while Fail carries
 * only a ConsumptionResult and leaves the ID null.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal record StartOperationResult
{
    private StartOperationResult(ConsumptionResult result) : this(operationId: null, result)
    {
    }

    private StartOperationResult(string operationId, ConsumptionResult result)
    {
        OperationId = operationId;
        Result = result;
    }

    /// <summary>
    /// Judged from Result alone, not from whether OperationId is set.
    /// </summary>
    public bool IsSuccessful => Result == ConsumptionResult.Success;

    public string OperationId { get; }

    public ConsumptionResult Result { get; }

    public static StartOperationResult Success(string operationId)
        => new StartOperationResult(operationId, ConsumptionResult.Success);

    public static StartOperationResult Fail(ConsumptionResult result)
        => new StartOperationResult(result);
}
