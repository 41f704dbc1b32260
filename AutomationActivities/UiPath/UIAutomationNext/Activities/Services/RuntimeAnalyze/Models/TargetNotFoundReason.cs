/*
 * Why a target was not found: unknown, or geometric.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal enum TargetNotFoundReason
{
    Unknown,
    Geometric,
}
