namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// The project settings as the designers read them; the same reads as at run time.
/// </summary>
internal interface IProjectSettingsService : IProjectSettingsServiceCore
{
}
