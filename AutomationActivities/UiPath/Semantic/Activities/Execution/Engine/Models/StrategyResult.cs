/*
 * Two-valued outcome of running a strategy: Executed or Failed.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Models;

internal enum StrategyResult
{
    Executed,
    Failed
}
