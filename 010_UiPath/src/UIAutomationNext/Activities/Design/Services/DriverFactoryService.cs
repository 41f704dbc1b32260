using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The designers' driver is the one the automation core was handed: its desktop node, from which
/// every search and selection starts.
/// </summary>
internal class DriverFactoryService : IDriverFactoryService
{
    /// <summary>
    /// Without the driver's desktop node the driver is not loaded; the caller then shows its own
    /// initialization error.
    /// </summary>
    public bool TryCreateDriver(out string errorMessage)
    {
        errorMessage = null;
        return UiPath.Core.UiElement.DesktopNode?.Invoke() != null;
    }
}
