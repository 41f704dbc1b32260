using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Strategies;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using ExecutionContext = UiPath.Semantic.Activities.Execution.Engine.ExecutionContext;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class ExecutionEngineTests
    {
        private readonly ExecutionStateMachineFactory _factory = new ExecutionStateMachineFactory(new TaggedLoggerFactory(LogLevel.Off));

        [Fact]
        public async Task AFailedStrategyFallsThroughToTheNextAndTheRunGoesOnToTheExit()
        {
            var failing = new Strategy(executes: false);
            var typing = new Strategy(executes: true);
            var checking = new Strategy(executes: true);
            // State "type" tries failing first, then typing, and either one on success goes to
            // "check". If both fail, the state exits with Failure. "check" exits with Success when
            // checking executes.
            var executor = _factory.CreateExecutor(b => b
                .State("type").Execute(failing).On(_ => true).GoTo("check")
                              .EndStrategy().Execute(typing).On(_ => true).GoTo("check").EndStrategy().Exit(ExitExecutionResult.Failure)
                .State("check").Execute(checking).On(_ => true).Exit(ExitExecutionResult.Success).EndStrategy().Exit(ExitExecutionResult.Failure));

            var result = await executor.ExecuteAsync("type", new ExecutionContext(), null, CancellationToken.None);

            Assert.True(result.IsSuccessful);
            // Each strategy runs once. The failed one is not retried, typing still runs after it,
            // and check runs once after typing.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { failing.Runs, typing.Runs, checking.Runs });
        }

        [Fact]
        public async Task AStateWhoseStrategiesAllFailEndsTheRunAsFailed()
        {
            var failing = new Strategy(executes: false);
            var executor = _factory.CreateExecutor(b => b
                .State("type").Execute(failing).On(_ => true).Exit(ExitExecutionResult.Success).EndStrategy().Exit(ExitExecutionResult.Failure));

            var result = await executor.ExecuteAsync("type", new ExecutionContext(), null, CancellationToken.None);

            Assert.False(result.IsSuccessful);
        }

        [Fact]
        public async Task AStartStateThatIsNotDefinedIsRefused()
        {
            // Only "type" is defined, so starting at "check" must throw.
            var executor = _factory.CreateExecutor(b => b.State("type").Exit(ExitExecutionResult.Success));

            await Assert.ThrowsAsync<System.InvalidOperationException>(() => executor.ExecuteAsync("check", new ExecutionContext(), null, CancellationToken.None));
        }

        [Fact]
        public async Task AFormsTextFieldGoesToTypingAndItsCheckboxToCheckingWhileAnElementOfNoFormKindIsRefused()
        {
            var detection = RuntimeServiceResolver.Get<DetectElementTypeStrategy>();
            async Task<FormElementType> Detect(UIElementType type)
            {
                var context = new ExecutionContext
                {
                    Matching = new SchemaMatchingElement
                    {
                        SourceElement = SchemaElement.KeyValue("Field", "Ada"),
                        TargetElement = new SchemaElement("Field") { RawElement = new RawUiNodeElement { ElementType = type } },
                    },
                };
                // The type is preset to Dropdown, so the value read back shows that detection
                // overwrote it.
                context.SetFormElementType(FormElementType.Dropdown);
                await detection.ExecuteAsync(context, CancellationToken.None);
                return context.GetFormElementType();
            }

            // A text field as the roles type an <input type=text>.
            Assert.Equal(FormElementType.Input, await Detect(UiRole.GetWebUIElementType("input", "text")));
            Assert.Equal(FormElementType.Checkbox, await Detect(UIElementType.CheckBox));
            // A button has no form kind. The exception carries the element type it refused.
            var refused = await Assert.ThrowsAsync<SemanticExecutionStrategyNotImplementedException>(() => Detect(UIElementType.Button));
            Assert.Equal(UIElementType.Button, refused.ElementType);
        }

        /// <summary>
        /// A strategy that counts its runs. It either executes with its field left unvalidated or
        /// fails with Fail.
        /// </summary>
        private sealed class Strategy : IStrategy
        {
            private readonly bool _executes;

            public Strategy(bool executes) => _executes = executes;

            public int Runs { get; private set; }

            public Task<StrategyExecutionResult> ExecuteAsync(IExecutionContext context, CancellationToken token)
            {
                Runs++;
                return Task.FromResult(_executes
                    ? StrategyExecutionResult.Executed(null, FieldValidationResultCode.Unvalidated)
                    : StrategyExecutionResult.Failed(SemanticResultCode.Fail));
            }
        }
    }
}
