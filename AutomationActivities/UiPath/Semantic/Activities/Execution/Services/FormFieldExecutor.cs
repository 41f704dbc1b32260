/*
 * Runs form-field execution through one state machine that is built in the constructor and reused
 * by every ExecuteAsync call, and each run starts in the Init state.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;

namespace UiPath.Semantic.Activities.Execution.Services;

internal class FormFieldExecutor : IFormFieldExecutor
{
    private readonly IExecutionStateMachine _executor;

    public FormFieldExecutor(IExecutionStateMachineFactory executorFactory)
    {
        _executor = CreateExecutor(executorFactory);
    }

    public Task<ExecutionResult> ExecuteAsync(IExecutionContext context, IExecutionOptions options, CancellationToken token)
    {
        // "Init" must match the first state name registered in CreateExecutor.
        return _executor.ExecuteAsync("Init", context, options, token);
    }

    private static IExecutionStateMachine CreateExecutor(IExecutionStateMachineFactory executorFactory)
    {
        // Init runs element-type detection, each Detected state runs the execution step for the
        // matching control, and Failed and Success exit with their matching results.
        return executorFactory.CreateExecutor(executorBuilder => executorBuilder
            .State("Init")
            .DetectElementType()
                .State("DatepickerDetected")
                .ExecuteDatePicker()
                .State("CheckboxDetected")
                .ExecuteCheckbox()
                .State("RadioButtonDetected")
                .ExecuteRadioButton()
                .State("DropdownDetected")
                .ExecuteDropdown()
                .State("InputDetected")
                .ExecuteInput()
                .State("Failed").Exit(ExitExecutionResult.Failure)
                .State("Success").Exit(ExitExecutionResult.Success));
    }
}
