namespace UiPath.UIAutomationNext;

/// <summary>
/// Marks a contract that the service resolver hands out.
/// </summary>
internal interface IService
{
}
