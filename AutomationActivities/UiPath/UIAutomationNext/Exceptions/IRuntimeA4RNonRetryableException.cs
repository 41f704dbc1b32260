namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// Marks a failure that trying the activity again cannot mend.
    /// </summary>
    public interface IRuntimeA4RNonRetryableException
    {
    }
}
