namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The state of SAP GUI scripting that the driver reports for a SAP window, in its
    /// sapScriptingStatus attribute (an integer).
    /// </summary>
    internal enum SapScriptingStatus
    {
        Unknown = 0,
        Available = 1,
        DisabledOnServer = 2,
        DisabledOnClient = 3,
        AttachNotificationEnabled = 4,
    }
}
