/*
 * Kinds of recovery a runtime analysis robot log can report.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;

internal enum RuntimeAnalysisRobotRecoveryType
{
    None,
    Timeout,
    Popups,
    ExternalApplicationInterference,
    Target,
    Others,
}
