/*
 * Holds the design-time flag of VerifyExecutionOptions, which keeps it out of serialization.
 */
namespace UiPath.UIAutomationNext.Activities;

internal class VerifyExecutionOptionsDesignContext
{
    public bool IsVerifyElementEnabled { get; set; }
}
