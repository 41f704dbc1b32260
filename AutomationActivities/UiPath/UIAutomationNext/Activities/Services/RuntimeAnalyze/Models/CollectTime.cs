/*
 * Marks whether data was collected before or after recovery.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal enum CollectTime
{
    BeforeRecovery,
    AfterRecovery,
}
