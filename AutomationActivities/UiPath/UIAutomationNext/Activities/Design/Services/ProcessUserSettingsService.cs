using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The user's choices that last as long as the Studio process and are not saved.
/// </summary>
internal class ProcessUserSettingsService : IProcessUserSettingsService
{
    public bool IsNewExperienceBannerDismissed { get; set; }
}
