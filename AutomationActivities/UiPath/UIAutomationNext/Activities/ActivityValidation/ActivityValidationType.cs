/*
 * Two validation severities: error and warning.
 */
namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal enum ActivityValidationType
{
    Error,
    Warning
}
