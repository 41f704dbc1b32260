using System;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Tells when the user changed a UI automation project setting in Studio; it runs as long as the
/// host reports setting changes.
/// </summary>
internal class ProjectSettingsMonitor : IProjectSettingsMonitor
{
    private readonly IProjectService _projectService;

    public ProjectSettingsMonitor(IProjectService projectService)
    {
        _projectService = projectService;
        if (_projectService != null)
        {
            _projectService.SettingsChanged += (_, _) => Updated?.Invoke(this, EventArgs.Empty);
        }
    }

    public event EventHandler Updated;

    public bool IsRunning => _projectService?.CanObserveSettings == true;
}
