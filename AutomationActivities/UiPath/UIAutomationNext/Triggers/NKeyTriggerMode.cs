namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// Only one mode exists, so every key trigger uses When.
    /// </summary>
    public enum NKeyTriggerMode
    {
        When,
    }
}
