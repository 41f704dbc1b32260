/*
 * Starts a UI selection from either a selection object or a descriptor provider, then processes
 * validations and the resulting application data. It also answers whether selection is available
 * and whether debug mode is on.
 */
using UiPath.Shared.Activities;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IUISelectionService : IService
{
    /// <summary>
    /// Both start overloads take an optional callback to run before an extension install.
    /// isMinimizedRequired defaults to true.
    /// </summary>
    Task<ISelectionApplicationData> StartSelectionAsync(ISelection selection, ISelectionOptions options, Action runBeforeExtensionInstall = null, bool isMinimizedRequired = true);

    Task<ISelectionApplicationData> StartSelectionAsync(IDescriptorProviderCore provider, ISelectionOptions options, Action runBeforeExtensionInstall = null, bool isMinimizedRequired = true);

    Task ProcessValidationsAsync(IDescriptorProviderCore provider, Action runBeforeExtensionInstall = null);

    /// <summary>
    /// Processes the application data from a selection.
    /// </summary>
    Task ProcessApplicationDataAsync(ISelectionApplicationData applicationData);

    bool CheckSelectionAvailable();

    bool IsDebugModeEnabled();
}
