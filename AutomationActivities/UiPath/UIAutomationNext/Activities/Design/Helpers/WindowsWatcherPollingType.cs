namespace UiPath.UIAutomationNext.Activities.Design.Helpers;

/// <summary>
/// Specifies the type polling keyboard shortcut can do
/// </summary>
internal enum WindowsWatcherPollingType
{
    /// <summary>
    /// Manual is 0 and is therefore the value when no polling type is set.
    /// </summary>
    Manual,
    Periodic
}
