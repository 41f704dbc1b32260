namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// Where the selection helper stands with the target it is editing.
/// </summary>
internal enum SelectionHelperState
{
    NoTarget,
    TargetFound,
    TargetFoundValidated,
    TargetNotFound,
    TargetNotFoundDuplicates,
}
