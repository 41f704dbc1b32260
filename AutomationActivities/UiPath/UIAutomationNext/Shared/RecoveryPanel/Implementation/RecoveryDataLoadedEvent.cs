namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.Implementation
{
    /// <summary>
    /// Payload of the telemetry event sent when a folder of recovery data is loaded into the panel:
    /// which recovery data it was, and the organization, tenant and job that recorded it.
    /// </summary>
    internal class RecoveryDataLoadedEvent
    {
        public string RecoveredOrganizationId { get; set; }
        public string RecoveredTenantId { get; set; }
        public string RecoveryDataId { get; set; }
        public string JobId { get; set; }
    }
}
