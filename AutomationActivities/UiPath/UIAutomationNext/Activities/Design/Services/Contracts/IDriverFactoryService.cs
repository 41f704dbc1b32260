namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// Starts the UI automation driver for the designers.
/// </summary>
internal interface IDriverFactoryService
{
    /// <summary>True when the driver is ready; else the reason it could not start.</summary>
    bool TryCreateDriver(out string errorMessage);
}
