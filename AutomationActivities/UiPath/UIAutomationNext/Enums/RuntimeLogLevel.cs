namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How much the activities log at run time of a search or an operation. Off has two other
    /// names that its users write: None and OFF.
    /// </summary>
    public enum RuntimeLogLevel
    {
        Off,
        None = Off,
        OFF = Off,
        Important
    }
}
