using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// Determines how the recovered target was found.
/// </summary>
internal enum RecoveredTargetSource
{
    /// <summary>
    /// Not specified or not applicable.
    /// </summary>
    Unknown,
    /// <summary>
    /// No interference detections were found, no recovery possible from popups etc...
    /// Target was found using inference.
    /// </summary>
    Inferred,
    /// <summary>
    /// Interference was detected and resolved, interference could be popups, processes or windows dialogs.
    /// Target recovered, and enhanced by external components, such as UT, inference, user input
    /// </summary>
    Enhanced,
}
