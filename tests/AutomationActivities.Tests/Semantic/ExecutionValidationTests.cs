using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class ExecutionValidationTests
    {
        private readonly ExecutionValidationService _service = new ExecutionValidationService();

        [Fact]
        public void AFieldThatFailedIsReportedByTheMostPressingFailureOfItsStrategies()
        {
            var result = new ExecutionResult { IsSuccessful = false, TargetIdentifier = "Country" };
            // ServiceUnavailable is the middle of three failures, so it is picked over
            // NoItemsMatched and Fail by rank, not by position.
            result.StrategyExecutionResults.Add(StrategyExecutionResult.Failed(SemanticResultCode.NoItemsMatched));
            result.StrategyExecutionResults.Add(StrategyExecutionResult.Failed(SemanticResultCode.ServiceUnavailable));
            result.StrategyExecutionResults.Add(StrategyExecutionResult.Failed(SemanticResultCode.Fail));

            var error = Assert.Throws<ExecutionValidationException>(() => _service.Validate(result, ExecutionValidationOptions.Basic));

            Assert.Equal(SemanticResultCode.ServiceUnavailable, error.ResultCode);
            // The message begins with the field's TargetIdentifier.
            Assert.StartsWith("Country", error.Message);
        }

        [Fact]
        public void AValueReadBackThatDiffersFailsOnlyAStrictValidation()
        {
            var result = new ExecutionResult { IsSuccessful = true, TargetIdentifier = "Name" };
            result.StrategyExecutionResults.Add(StrategyExecutionResult.Executed(null, FieldValidationResultCode.ValueMismatch));

            // A successful run whose value reads back different passes Basic without throwing.
            _service.Validate(result, ExecutionValidationOptions.Basic);
            var error = Assert.Throws<ExecutionValidationException>(() => _service.Validate(result, ExecutionValidationOptions.Strict));

            Assert.Equal(FieldValidationResultCode.ValueMismatch, error.ValidationResultCode);
        }
    }
}
