using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The targeting methods of the project settings; the selection reads them per UI system
    /// (SelectionProcessingService.GetTargetingMethodSettingsAsync).
    /// </summary>
    internal class ProjectSettingsTargetingMethodsService : IProjectSettingsTargetingMethodsService
    {
    }
}
