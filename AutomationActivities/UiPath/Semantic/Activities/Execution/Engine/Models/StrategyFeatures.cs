/*
 * Combinable strategy flags: ShouldRetry is 1, ShouldValidate is 2, and both together are 3.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Models;

[Flags]
internal enum StrategyFeatures
{
    None = 0,
    ShouldRetry = 1 << 0,
    ShouldValidate = 1 << 1
}
