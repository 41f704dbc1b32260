using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Activities.Services;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Settings;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The project open in Studio, as the host's project properties and settings services tell it.
/// </summary>
internal class ProjectService : IProjectService
{
    private IDisposable _settingsObserver;

    /// <summary>
    /// Stays VB until the host reports a language, and when the host lacks ProjectPropertiesV1.
    /// </summary>
    public Language ProjectLanguage { get; private set; } = Language.VB;

    public string Directory { get; private set; }

    /// <summary>
    /// True only once the SettingsV5 observer has been registered.
    /// </summary>
    public bool CanObserveSettings => _settingsObserver != null;

    public event EventHandler<IReadOnlyCollection<string>> SettingsChanged;

    /// <summary>
    /// The settings observed are the UI automation project settings, by their keys.
    /// </summary>
    internal static IReadOnlyCollection<string> ObservedKeys { get; } = typeof(Property)
        .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
        .Select(f => f.GetValue(null))
        .OfType<IProjectSetting>()
        .Select(s => s.Key)
        .ToList();

    public void Initialize(IWorkflowDesignApi api)
    {
        if (api == null)
        {
            return;
        }

        try
        {
            if (api.HasFeature("ProjectPropertiesV1"))
            {
                var language = api.ProjectPropertiesService.GetExpressionLanguage();
                // A language number that Language does not define falls back to VB.
                ProjectLanguage = Enum.IsDefined(typeof(Language), language) ? (Language)language : Language.VB;
                Directory = api.ProjectPropertiesService.GetProjectDirectory();
            }

            // Registers at most once, so calling Initialize again refreshes only the language and
            // directory and never adds a second observer.
            if (_settingsObserver == null && api.HasFeature("SettingsV5"))
            {
                _settingsObserver = api.Settings.RegisterValueChangedObserver(new SettingsObserver
                {
                    Keys = ObservedKeys,
                    ValueChanged = args => SettingsChanged?.Invoke(this, args?.ChangedSettings),
                });
            }
        }
        catch (Exception e)
        {
            // Host failures are traced and swallowed. Values already set stay, and the observer
            // may remain unregistered.
            e.Trace();
        }
    }
}
