/*
 * Maps an ActivityValidationStatus to an app card exception message.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities;

internal interface IActivityValidationAppCard
{
    string GetActivityAppCardExceptionMessage(ActivityValidationStatus status);
}
