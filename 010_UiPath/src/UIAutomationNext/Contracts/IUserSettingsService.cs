namespace UiPath.UIAutomationNext.Contracts;

internal interface IUserSettingsService
{
}
