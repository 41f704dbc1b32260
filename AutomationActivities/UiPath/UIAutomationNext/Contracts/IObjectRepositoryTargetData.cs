using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// An element of the object repository: its target, and the variables that the target's selectors
/// use, kept so that the target can be resolved outside the workflow it came from.
/// </summary>
internal interface IObjectRepositoryTargetData : IObjectRepositoryData
{
    TargetAnchorable TargetAnchorable { get; }

    /// <summary>
    /// Saved by a classic activity, whose designer edits the selector itself.
    /// </summary>
    bool IsClassic();

    IVariablesProvider GetVariablesProvider();

    /// <summary>
    /// Keeps, from the given variables, the ones that the target's selectors use.
    /// </summary>
    void UpdateUsedVariables(IVariablesProvider variablesProvider);
}
