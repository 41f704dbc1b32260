namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How much the activities write to the audit log: nothing, or the applications and URLs they
    /// open, or that and more.
    /// </summary>
    public enum AuditLogLevel
    {
        None,
        Information,
        Verbose,
    }
}
