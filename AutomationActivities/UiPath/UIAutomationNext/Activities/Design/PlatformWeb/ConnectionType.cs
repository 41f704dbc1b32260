namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

/// <summary>
/// This enum contains the available connection types
/// </summary>
internal enum ConnectionType
{
    /// <summary>
    /// Cross tabs send messages via webMessaging across browser tabs
    /// </summary>
    CrossTabs,
        
    /// <summary>
    /// The local connection is used when you want to send messages from within the same process
    /// </summary>
    Local
}
