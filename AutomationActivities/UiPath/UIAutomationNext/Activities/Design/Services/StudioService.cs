using UiPath.Studio.Activities.Api;
using UiPath.Studio.Api.Theme;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The one description of the hosting Studio; the host's integration sets what it supports, and
/// code without a resolver reads the profile through the static members.
/// </summary>
internal class StudioService : IStudioService
{
    public static StudioService Instance { get; } = new();

    public static bool IsStudioX => Instance.StudioX;

    public static bool IsPortableProject => Instance.PortableProject;

    internal bool StudioX { get; set; }

    internal bool PortableProject { get; set; }

    bool IStudioService.IsStudioX => StudioX;

    bool IStudioService.IsPortableProject => PortableProject;

    public bool IsPropertyPanelRefreshable { get; internal set; }

    public bool IsCustomTypeGenerationSupported { get; internal set; }

    public bool IsStandAloneTriggerSupported { get; internal set; }

    public bool IsObjectRepositorySupported { get; internal set; }

    public bool IsObjectRepositoryReadOnly { get; internal set; }

    public bool IsObjectRepositoryEnforced { get; internal set; }

    public UiPath.Core.Theme Theme { get; internal set; }

    public UiPath.Shared.ObjectLibrary.ILibraryService LibraryService { get; internal set; }

    /// <summary>
    /// Reads what the host tells of itself: StudioX is its Business profile, a portable project
    /// runs in a .NET host, and its theme is the one it reports (high contrast keeps the default).
    /// </summary>
    internal void Initialize(IWorkflowDesignApi api)
    {
        PortableProject = DesignerMetadataCore.IsPortableProject;
        if (api.HasFeature("StudioDesignSettingsV4"))
        {
            StudioX = api.StudioDesignSettings?.Profile == WellKnownProfiles.StudioDesktopBusiness;
        }

        if (api.HasFeature(DesignFeatureKeys.Theme))
        {
            Theme = (ThemeType?)api.Theme?.GetThemeType() switch
            {
                ThemeType.Light => UiPath.Core.Theme.Light,
                ThemeType.Dark => UiPath.Core.Theme.Dark,
                _ => UiPath.Core.Theme.Default,
            };
        }
    }
}
