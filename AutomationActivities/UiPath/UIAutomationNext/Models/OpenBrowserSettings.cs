namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// How one browser is started: its extra command line, its program, and whether a failed start
/// is tried again.
/// </summary>
internal class OpenBrowserSettings
{
    public string ExtraCmdLineArgs { get; set; }

    public string CustomExePath { get; set; }

    public bool EnableOpenBrowserRetry { get; set; }
}
