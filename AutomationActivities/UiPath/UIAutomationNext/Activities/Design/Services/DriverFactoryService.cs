using System;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The designers' driver is the one the automation core loads once for the process: its desktop
/// node, from which every search and selection starts.
/// </summary>
internal class DriverFactoryService : IDriverFactoryService
{
    /// <summary>
    /// Loads the driver unless it is loaded; a driver that cannot load gives its error, which the
    /// caller shows.
    /// </summary>
    public bool TryCreateDriver(out string errorMessage)
    {
        errorMessage = null;
        try
        {
            return AutomationDriver.Desktop != null;
        }
        catch (Exception e)
        {
            errorMessage = e.Message;
            return false;
        }
    }
}
