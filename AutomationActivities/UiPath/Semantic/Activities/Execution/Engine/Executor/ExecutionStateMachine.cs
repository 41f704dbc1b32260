/*
 * Runs a built ExecutionDefinition as a backtracking state machine. A stack of ExecutionState
 * entries holds the states entered so far. On each pass the top state moves to its next strategy
 * and runs it; if the strategy reports Executed, its transitions are tried in order until one
 * returns true. The destination then ends the run (success or failed state), pops the stack back
 * to an earlier entry for that state, or is pushed. Afterwards every attempted step becomes the
 * result's path, per-strategy results and final field state, and on success also a compact trace
 * that can reorder strategies in later runs.
 */
using System.Diagnostics;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor
{
    internal class ExecutionStateMachine : IExecutionStateMachine
    {
        private readonly ExecutionDefinition _executionDefinition;
        private readonly ITaggedLogger _logger;

        public ExecutionStateMachine(ExecutionDefinition executionDefinition, ITaggedLogger logger)
        {
            _executionDefinition = executionDefinition;
            _logger = logger;
        }

        public async Task<ExecutionResult> ExecuteAsync(string startState, IExecutionContext context,
            IExecutionOptions options, CancellationToken token)
        {
            // Reordering changes the shared definition's strategy lists in place, so a trace given
            // to one run also affects later runs of this machine; a null options or trace leaves
            // the order as it is.
            _executionDefinition.OrderFromTrace(options?.Trace);
            var state = _executionDefinition.GetState(startState);
            // The start state is looked up case-insensitively, and an unknown name throws instead
            // of returning a failed result.
            if (state == null)
            {
                throw new InvalidOperationException("StartState not found");
            }

            var executionSteps = new List<ExecutionStep>();
            var executionStack = new Stack<ExecutionState>();
            executionStack.Push(new ExecutionState(state));

            var stopWatch = Stopwatch.StartNew();

            var result = new ExecutionResult()
            {
                TargetIdentifier = context.Matching?.TargetIdentifier
            };

            // The stack never empties, because backtracking stops at a matching entry; the loop
            // therefore ends only through the terminal-state break or an exception.
            while (executionStack.Any())
            {
                var currentState = executionStack.Peek();

                _logger?.Debug?.Write($"[State] '{currentState.StateDefinition.State}'");

                // False means the state has no strategy left to try without reaching a transition,
                // for example a state declared with no GoTo or Exit. This is reported as an
                // exception, not as an unsuccessful result.
                if (!currentState.NextStrategy())
                {
                    throw new InvalidOperationException(
                        $"State '{currentState.StateDefinition.State}' did not transition at the end.");
                }

                token.ThrowIfCancellationRequested();

                // Every attempt is recorded, including failed ones, so the path and per-strategy
                // results reflect everything that was tried.
                var step = new ExecutionStep(currentState.StateDefinition, currentState.StrategyDefinition);

                executionSteps.Add(step);

                step.ExecutionResult = await ExecuteStrategy(currentState, context, token);

                // The same state stays on top, so the next pass tries its following strategy.
                if (!step.StrategySuccessful)
                {
                    continue;
                }

                token.ThrowIfCancellationRequested();

                var nextState = await ExecuteTransitions(currentState, context, token);

                step.TransitionSuccessful = nextState != null;

                if (!step.TransitionSuccessful)
                {
                    continue;
                }

                // Terminal states are checked first and are never pushed onto the stack.
                if (IsExecutionDone(nextState, result))
                {
                    break;
                }

                // If the destination is already on the stack, the entries above it are popped and
                // the existing entry resumes from its own position, not from a fresh start.
                // Example: with stack A,B,C and C moving to A, C and B are popped and A's next
                // strategy runs. A blank destination targets the current state, so nothing is
                // popped and the loop moves to that state's next strategy.
                if (TryBacktrackToState(nextState, executionStack))
                {
                    continue;
                }

                executionStack.Push(nextState);
            }

            result.Duration = stopWatch.Elapsed;

            _logger?.Debug?.Write($"Done execution. Took: {result.Duration.TotalMilliseconds}ms.");

            // Steps whose strategy has no id are left out of the path.
            result.Path.AddRange(GetExecutionPath(executionSteps));

            result.StrategyExecutionResults.AddRange(executionSteps.Select(step=>step.ExecutionResult));

            // A trace is built only for successful runs, so a failed run never feeds strategy
            // reordering.
            if (result.IsSuccessful)
            {
                result.Trace.AddRange(GetExecutionSteps(executionSteps));
            }

            // The last non-null field result wins; FieldMissing is used when no step produced one.
            result.State = executionSteps.FindLast(
                    e => e.ExecutionResult?.FieldResult != null)?.ExecutionResult?.FieldResult ??
                           FieldExecutionResult.FieldMissing();

            return result;
        }

        private async Task<StrategyExecutionResult> ExecuteStrategy(ExecutionState currentState,
            IExecutionContext context,
            CancellationToken token)
        {
            var sw = Stopwatch.StartNew();

            var result =
                await currentState.GetStrategy(context.ServiceResolver).ExecuteAsync(context, token);

            _logger?.Debug?.Write(
                $"  [Strategy] '{currentState.StrategyDefinition.Strategy.ValueType.Name}' ({currentState.StrategyDefinition.GetId()}). Took {sw.ElapsedMilliseconds}ms.");

            // Any result other than Executed is returned as well; the caller checks it and skips
            // transitions.
            if (result.Result == StrategyResult.Executed)
            {
                return result;
            }

            _logger?.Verbose?.Write("         - No transition will be executed");
            return result;
        }

        private async Task<ExecutionState> ExecuteTransitions(ExecutionState currentState,
            IExecutionContext context,
            CancellationToken token)
        {
            // Returning null tells the loop to stay in this state and try its next strategy.
            if (!currentState.StrategyDefinition.Transitions.Any())
            {
                _logger?.Verbose?.Write("         - No transition found");
                return null;
            }

            while (true)
            {
                // The current transition is resolved through the service resolver; a null result
                // is skipped and the loop moves on to the next one.
                var transition = currentState.GetTransition(context.ServiceResolver);

                if (transition != null)
                {
                    token.ThrowIfCancellationRequested();

                    var result = await transition.ExecuteAsync(context, token);

                    _logger?.Verbose?.Write($"        [Transition] ({result}) {currentState.TransitionDefinition} ");
                    if (result)
                    {
                        return GetNextExecutionState(currentState, currentState.TransitionDefinition);
                    }
                }

                // The transition position lives in the ExecutionState, so advancing it here
                // persists for that state entry.
                if (currentState.NextTransition())
                {
                    continue;
                }

                _logger?.Verbose?.Write("        No valid transition Found.");
                return null;
            }
        }

        private ExecutionState GetNextExecutionState(ExecutionState currentState, TransitionDefinition transition)
        {
            var nextState = currentState.StateDefinition;
            // A blank destination keeps the current state, which TryBacktrackToState then finds at
            // the top of the stack.
            if (!string.IsNullOrWhiteSpace(transition.DestinationState))
            {
                nextState = _executionDefinition.GetState(transition.DestinationState);
            }

            if (nextState == null)
            {
                throw new InvalidOperationException(
                    $"Cannot find state to transition: '{transition.DestinationState}'");
            }

            return new ExecutionState(nextState);
        }

        /// <summary>
        /// Successful non-end steps pass through AddStepToTrace, so revisiting a state cuts off
        /// everything recorded since its earlier visit. The last end step is then added and removed
        /// again right away, which only truncates the trace at that step's state. Example: trace
        /// A,B,C with an end step in B becomes A,endB, then A.
        /// </summary>
        private static IEnumerable<string> GetExecutionSteps(List<ExecutionStep> executionPath)
        {
            var executionTrace = new List<ExecutionStep>();

            executionPath
                .Where(step => step.StrategySuccessful && !(step.StrategyDefinition is EndStrategyDefinition))
                .ForEach((step) => AddStepToTrace(executionTrace, step));

            var endStep = executionPath.LastOrDefault(e => e.StrategyDefinition is EndStrategyDefinition);

            if (endStep != null && executionTrace.Any() &&
                executionTrace.Last().StateDefinition != endStep.StateDefinition)
            {
                AddStepToTrace(executionTrace, endStep);

                executionTrace.Remove(endStep);
            }

            return executionTrace.Select(es => es.StrategyDefinition.GetId());
        }

        /// <summary>
        /// In case of back tracking (i.e backLink state has valid steps, but none of them produces a valid result, or
        /// transition)
        /// </summary>
        /// <param name="trace">The current execution trace</param>
        /// <param name="currentStep">Step added</param>
        internal static void AddStepToTrace(List<ExecutionStep> trace, ExecutionStep currentStep)
        {
            // Example: trace A,B,C plus a new step in state B removes B and C, giving A,B(new).
            // State names compare case-insensitively.
            var indexOfState =
                trace.FindIndex(es => es.StateDefinition.IsSameStateName(currentStep.StateDefinition));

            if (indexOfState >= 0)
            {
                var countToRemove = trace.Count - indexOfState;

                if (countToRemove > 0)
                {
                    trace.RemoveRange(indexOfState, countToRemove);
                }
            }

            trace.Add(currentStep);
        }

        private static IEnumerable<string> GetExecutionPath(List<ExecutionStep> executionSteps)
        {
            return executionSteps.Select(step => step.StrategyDefinition.GetId()).Where(s => !string.IsNullOrWhiteSpace(s));
        }

        private static bool IsExecutionDone(ExecutionState nextState, ExecutionResult result)
        {
            // The checks use the type of the state, not its name.
            if (SuccessStateDefinition.IsState(nextState.StateDefinition))
            {
                result.IsSuccessful = true;
                return true;
            }

            if (FailedStateDefinition.IsState(nextState.StateDefinition))
            {
                result.IsSuccessful = false;
                return true;
            }

            return false;
        }

        private static bool TryBacktrackToState(ExecutionState nextState,
            Stack<ExecutionState> currentExecutionStack)
        {
            // Matching uses reference equality on StateDefinition, so only the same definition
            // object counts.
            if (!currentExecutionStack.Any(es => es.StateDefinition == nextState.StateDefinition))
            {
                return false;
            }

            while (currentExecutionStack.Any() &&
                   currentExecutionStack.Peek().StateDefinition != nextState.StateDefinition)
            {
                currentExecutionStack.Pop();
            }

            return true;
        }
    }

    /// <summary>
    /// One attempted strategy within a state. TransitionSuccessful is set only when the strategy
    /// reported Executed, and stays false otherwise.
    /// </summary>
    internal class ExecutionStep
    {
        public ExecutionStep(
            StateDefinition stateDefinition,
            StrategyDefinition strategyDefinition)
        {
            StateDefinition = stateDefinition;
            StrategyDefinition = strategyDefinition;
        }

        public StrategyExecutionResult ExecutionResult { get; set; }

        public StateDefinition StateDefinition { get; }

        public StrategyDefinition StrategyDefinition { get; }

        public bool StrategySuccessful => ExecutionResult?.Result == StrategyResult.Executed;

        public bool TransitionSuccessful { get; set; }
    }
}
