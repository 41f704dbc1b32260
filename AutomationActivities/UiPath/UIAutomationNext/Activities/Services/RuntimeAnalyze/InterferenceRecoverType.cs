/*
 * Actions for resolving interference: close, minimize, activate, or wait for page load.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal enum InterferenceRecoverType
{
    Unknown,
    Close,
    Minimize,
    Activate,
    WaitForPageLoad
}
