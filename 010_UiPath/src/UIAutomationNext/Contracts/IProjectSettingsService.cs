namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// The project settings as the designers read them from the design host.
/// </summary>
internal interface IProjectSettingsService : IProjectSettingsServiceCore
{
}
