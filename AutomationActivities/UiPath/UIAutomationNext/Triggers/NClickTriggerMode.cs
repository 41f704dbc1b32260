namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// Only one mode exists, so every click trigger uses When.
    /// </summary>
    public enum NClickTriggerMode
    {
        When,
    }
}
