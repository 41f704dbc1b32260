namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.TargetEnhancer;

/// <summary>
/// Where the found variable is located in its selector.
/// </summary>
internal enum VariablePositionInSelector
{
    /// <summary>
    /// None is the default value when no variable position is set.
    /// </summary>
    None,
    Exact,
    Left,
    Right,
    Middle,
}
