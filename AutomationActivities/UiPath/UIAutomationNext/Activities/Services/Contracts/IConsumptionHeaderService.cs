namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

/// <summary>
/// Keeps the headers that tell the services whose robot run consumes them.
/// </summary>
internal interface IConsumptionHeaderService
{
    /// <summary>Reads the run's identity from the activity context.</summary>
    void Initialize(object context);
}
