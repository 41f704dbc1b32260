namespace UiPath.UIAutomationCore.Services.Contracts;

internal interface IUIATelemetryService
{
}
