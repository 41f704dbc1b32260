using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// Unknown, and any value not listed (for example, a reported 7), get the generic not-available
    /// message.
    /// </summary>
    internal static class SapScriptingStatusExtensions
    {
        /// <summary>The message that tells how to make SAP GUI scripting available.</summary>
        public static string GetDetailedErrorMessage(this SapScriptingStatus status) => status switch
        {
            SapScriptingStatus.DisabledOnServer => Resources.SapScriptingDisabledOnServer,
            SapScriptingStatus.DisabledOnClient => Resources.SapScriptingDisabledOnClient,
            SapScriptingStatus.AttachNotificationEnabled => Resources.SapScriptingAttachNotificationEnabled,
            _ => Resources.SapScriptingNotAvailable,
        };
    }
}
