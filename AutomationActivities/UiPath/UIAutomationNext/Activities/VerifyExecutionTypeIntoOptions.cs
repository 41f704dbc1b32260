/*
 * Extends the verify execution options with an expected text argument for type-into actions. It
 * inherits the descriptor filtering, so Mode can still be hidden while ExpectedText is always
 * listed.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Attributes;
using UIAutomationNextResources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Scope for verify element exists
/// </summary>
public class VerifyExecutionTypeIntoOptions : VerifyExecutionOptions
{
    /// <summary>
    /// Unlike Retry and Timeout, it has no initializer, so it stays null until it is set.
    /// </summary>
    [LocalizedDisplayName(nameof(UIAutomationNextResources.PropertyExpectedText))]
    [LocalizedDescription(nameof(UIAutomationNextResources.PropertyExpectedTextDescription))]
    [DefaultValue(null)]
    public InArgument<string?> ExpectedText { get; set; }
}
