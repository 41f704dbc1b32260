/*
 * The outcome of validating a target: valid, invalid, missing, or newly added.
 */
namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs
{
    internal enum TargetValidationValue
    {
        Valid,
        Invalid,
        MissingTarget,
        NewlyAdded
    }
}
