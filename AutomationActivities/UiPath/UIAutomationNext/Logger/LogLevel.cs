namespace UiPath.UIAutomationNext.Logger
{
    /// <summary>
    /// Off is 0, so a defaulted LogLevel disables logging; later members are more detailed.
    /// </summary>
    internal enum LogLevel
    {
        Off,
        Error,
        Warning,
        Warn = Warning,
        None = Off,
        Info,
        Debug,
        Verbose,
    }
}
