namespace UiPath.UIAutomationNext.Contracts;

internal interface IProjectSettingsService
{
}
