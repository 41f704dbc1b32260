using UiPath.UIAutomationNext.Activities.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The consumption headers at design time: no robot run consumes the services while the user
/// designs, so there is no run to read from a context and no header to keep.
/// </summary>
internal class DesignTimeConsumptionHeaderService : IConsumptionHeaderService
{
    public void Initialize(object context)
    {
    }
}
