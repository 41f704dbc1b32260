/*
 * Consumption outcomes; each failure member is tied to a localized message through its attribute's
 * resource key name.
 */
using UiPath.UIAutomationNext.Attributes;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.Semantic.Activities.Enums;

internal enum ConsumptionResult
{
    /// <summary>
    /// Success is the only member with no description, so it has no error text.
    /// </summary>
    Success,
    [LocalizedDescription(nameof(Resources.UnexpectedConsumeError))]
    Unknown,
    [LocalizedDescription(nameof(Resources.NotLoggedInError))]
    NotLoggedInError,
    [LocalizedDescription(nameof(Resources.CouldNotConsume))]
    ConsumptionError,
    [LocalizedDescription(nameof(Resources.NetworkError))]
    NetworkError
}
