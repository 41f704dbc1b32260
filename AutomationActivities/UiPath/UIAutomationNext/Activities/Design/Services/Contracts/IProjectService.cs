using UiPath.Shared.Activities.Services;
using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// The project open in Studio: its folder, its expression language, and the changes of its
/// settings.
/// </summary>
internal interface IProjectService
{
    Language ProjectLanguage { get; }

    string Directory { get; }

    /// <summary>Whether the host reports the changes of the project settings.</summary>
    bool CanObserveSettings { get; }

    /// <summary>Raised with the keys of the project settings that the user changed.</summary>
    event EventHandler<IReadOnlyCollection<string>> SettingsChanged;

    void Initialize(IWorkflowDesignApi api);
}
