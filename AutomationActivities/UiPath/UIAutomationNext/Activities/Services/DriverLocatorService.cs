using UiPath.Interop.Shared.Runtime;
using UiPath.UIAutomationNext.Activities.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The driver of this process, as <see cref="InteropContext"/> describes it.
/// </summary>
internal class DriverLocatorService : IDriverLocatorService
{
    public DriverRuntime GetDriverRuntime() => InteropContext.GetDriverRuntime();
}
