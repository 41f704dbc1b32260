using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// The designers' settings of the user, kept between selections.
/// </summary>
internal interface IUserSettingsService
{
    UserSettings Get();

    void Update(Action<UserSettings> update);
}
