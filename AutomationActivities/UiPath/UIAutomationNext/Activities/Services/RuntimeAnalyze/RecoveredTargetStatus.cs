using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal enum RecoveredTargetStatus
{
    None,
    Unique,
    NotUnique,
    /// <summary>
    /// INVALID_WINDOW_NODE similar error
    /// </summary>
    NotFound,
    /// <summary>
    /// Used when the target has disable or hidden sates
    /// </summary>
    NotVisible,
    Unknown,
}
