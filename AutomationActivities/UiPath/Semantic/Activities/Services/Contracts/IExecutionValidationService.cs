/*
 * Declares synchronous validation of an ExecutionResult against ExecutionValidationOptions, with
 * no return value.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExecutionValidationService
{
    void Validate(ExecutionResult result, ExecutionValidationOptions validationOptions);
}
