using UiPath.Interop.Shared.Runtime;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

/// <summary>
/// Finds the driver's assemblies, for a helper process that has to load the same driver.
/// </summary>
internal interface IDriverLocatorService
{
    DriverRuntime GetDriverRuntime();
}
