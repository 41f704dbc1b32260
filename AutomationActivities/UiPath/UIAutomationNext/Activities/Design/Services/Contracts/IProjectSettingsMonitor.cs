/*
 * Reports whether the monitor is running and raises Updated for project settings.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IProjectSettingsMonitor
{
    event EventHandler Updated;

    bool IsRunning { get; }

}
