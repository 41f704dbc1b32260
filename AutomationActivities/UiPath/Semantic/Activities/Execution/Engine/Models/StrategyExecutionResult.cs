/*
 * Outcome of running a single strategy. The private constructor means results can only come from
 * the two factory methods. Failed keeps the defaults, Failed result and Unvalidated validation,
 * and sets only the error code. Executed always reports Success and carries the field result and
 * validation code.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;

namespace UiPath.Semantic.Activities.Execution.Engine.Models;

internal class StrategyExecutionResult
{
    private StrategyExecutionResult() { }

    public StrategyResult Result { get; private init; } = StrategyResult.Failed;

    public SemanticResultCode ResultCode { get; private init; } = SemanticResultCode.Fail;

    public FieldExecutionResult? FieldResult { get; private init; }

    public FieldValidationResultCode ValidationResultCode { get; private init; } = FieldValidationResultCode.Unvalidated;

    public static StrategyExecutionResult Failed(SemanticResultCode errorCode)
    {
        return new StrategyExecutionResult { ResultCode = errorCode };
    }

    public static StrategyExecutionResult Executed(FieldExecutionResult? fieldResult, FieldValidationResultCode validationResultCode)
    {
        return new StrategyExecutionResult
        {
            Result = StrategyResult.Executed,
            FieldResult = fieldResult,
            ResultCode = SemanticResultCode.Success,
            ValidationResultCode = validationResultCode
        };
    }
}
