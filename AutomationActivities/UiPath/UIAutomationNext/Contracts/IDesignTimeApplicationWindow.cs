using System.Drawing;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// A window of an application as the designers see it: its handle, the UI subsystem that drives
/// it, and for a browser the area of the page.
/// </summary>
internal interface IDesignTimeApplicationWindow : IApplicationWindow
{
    int WindowHandle { get; }

    string UiSubsystem { get; }

    Rectangle? BrowserViewport { get; }
}
