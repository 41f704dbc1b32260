namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// Whether a driver extension (browser, remote or Java) is set up on this machine.
    /// </summary>
    public enum ExtensionInstallationStatus
    {
        NotInstalled,
        Installed
    }
}
