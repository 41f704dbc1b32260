/*
 * Classifies a process by its executable name for UI selection: it maps the name to a specialized
 * application kind, and decides whether a selection made in that process should be ignored. A
 * selection is ignored for the automation's own process, for one fixed executable, and for the
 * shell process when the node is the taskbar or the desktop. The current process name is fetched
 * from the process service only once, lowercased, given an ".exe" suffix and cached in a field for
 * every later comparison.
 */
using System;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services;
using UiPath.Shared.Recorder.Design.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class ApplicationFilterService : IApplicationFilterService
{
    private readonly IDriverService _driverService;
    private readonly IProcessService _processService;
    /// <summary>
    /// Lowercased name of the running process, always ending in ".exe"; it stays null until
    /// GetCurrentProcess first runs.
    /// </summary>
    private string _currentProcessName;

    public ApplicationFilterService(IDriverService driverService, IProcessService processService)
    {
        _driverService = driverService;
        _processService = processService;
    }

    /// <summary>
    /// The checks run in a fixed order and the first match wins; a name that matches none of them
    /// yields None.
    /// </summary>
    public SpecializedApp GetSpecializedApp(string processName)
    {
        if (DriverApplicationService.IsAdobeExe(processName))
        {
            return SpecializedApp.Adobe;
        }

        if (DriverApplicationService.IsExcelExe(processName))
        {
            return SpecializedApp.Excel;
        }

        if (DriverApplicationService.IsWordExe(processName))
        {
            return SpecializedApp.Word;
        }

        if (DriverApplicationService.IsPowerPointExe(processName))
        {
            return SpecializedApp.PowerPoint;
        }

        return SpecializedApp.None;
    }
    
    public bool IsPowerPointApplication(string processName)
    {
        return DriverApplicationService.IsPowerPointExe(processName);
    }

    /// <summary>
    /// Comparisons ignore case, so "Robot.EXE" matches a cached "robot.exe". The shell process is
    /// ignored only when the node is the taskbar or the local desktop, so its other windows stay
    /// selectable.
    /// </summary>
    public bool IsSelectionIgnoredApplication(IUiNodeX nodeX, string processName)
    {
        return IsCurrentProcess(processName) || "zoom.exe".Equals(processName, StringComparison.OrdinalIgnoreCase) ||
                (DriverApplicationService.IsWindowsExplorerExe(processName) &&
                 (_driverService.IsWindowsTaskbar(nodeX) || _driverService.IsLocalDesktop(nodeX)));
    }

    public bool IsCurrentProcess(string processName)
    {
        return GetCurrentProcess().Equals(processName, StringComparison.OrdinalIgnoreCase);
    }
    
    private string GetCurrentProcess()
    {
        // Once computed, the field is never blank because the suffix is always present, so the
        // process service is not queried again.
        if (!string.IsNullOrWhiteSpace(_currentProcessName))
        {
            return _currentProcessName;
        }

        _currentProcessName = _processService.GetCurrentProcess().ToLowerInvariant();
        // The name is already lowercased, so "Host.EXE" becomes "host.exe" and is kept as is,
        // while "host" becomes "host.exe".
        if (!_currentProcessName.EndsWith(".exe"))
        {
            _currentProcessName += ".exe";
        }

        return _currentProcessName;
    }
}
