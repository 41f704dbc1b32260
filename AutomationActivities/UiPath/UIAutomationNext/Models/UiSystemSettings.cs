namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// The project settings that change how the driver works on this machine.
/// </summary>
internal class UiSystemSettings
{
    public bool EnforceSAPTimeout { get; set; }

    public bool EnableNativeWebView2 { get; set; }

    public bool EnableSimulateClickWorkaroundForMV3 { get; set; }

    public bool EnableWpf { get; set; }

    public bool EnableSapAdditionalScaling { get; set; }

    public OpenBrowserSettings OpenChromeSettings { get; set; }

    public OpenBrowserSettings OpenEdgeSettings { get; set; }
}
