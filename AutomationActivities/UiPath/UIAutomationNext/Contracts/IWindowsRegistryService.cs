namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Reads the machine facts that the activities take from the Windows registry.
/// </summary>
internal interface IWindowsRegistryService
{
    /// <summary>The path of the installed SAP Logon program, or null when there is none.</summary>
    string GetSapLogonPath();

    bool IsWindows8OrLater();

    /// <summary>The organization and tenant configured for Clipboard AI.</summary>
    (string org, string tenant) GetClipboardAIOrgTenant();
}
