using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The project settings of the open project, read from the design host each time, so that a
/// change the user makes in the settings shows at once.
/// </summary>
internal class ProjectSettingsService : IProjectSettingsService
{
    /// <summary>A missing setting counts as disabled.</summary>
    public bool IsEnabled(string key) => TryGetValue<bool>(key, out var value) && value;

    public bool TryGetValue<T>(string key, out T value) => UiPath.Shared.Contracts.PropertySettings.TryGetSettingsValue(key, out value);

    public bool IsScreenshotCaptureEnabled() =>
        TryGetValue<bool>(Property.CaptureScreenshots.Key, out var value) ? value : Property.CaptureScreenshots.DefaultValue;
}
