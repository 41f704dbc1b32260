using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using IKeyboardService = UiPath.UIAutomationNext.Activities.Design.Services.Contracts.IKeyboardService;
using IScreenshotService = UiPath.UIAutomationNext.Contracts.IScreenshotService;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Runs an indication on the Windows screen: the driver made ready, Studio's window out of the
/// way while the user picks, the pick's snapshot kept with its target.
/// </summary>
internal class UISelectionService : IUISelectionService
{
    private readonly IDriverInitializationService _driverInitializationService;
    private readonly IWindowService _windowService;
    private readonly IExtensionInstallerService _extensionInstallerService;
    private readonly IScreenshotService _screenshotService;
    private readonly IKeyboardService _keyboardService;
    private readonly ISelectionBuilder _selectionBuilder;
    private readonly IDriverExtensionInstallerService _driverExtensionInstallerService;

    public UISelectionService(IDriverInitializationService driverInitializationService, IWindowService windowService, IExtensionInstallerService extensionInstallerService,
        IProcessService processService, IScreenshotService screenshotService, IStudioService studioService, IEnvironmentService environmentService, IKeyboardService keyboardService,
        IDriverService driverService, ITargetingMethodsService targetingMethodsService, ISelectionBuilder selectionBuilder, IDriverExtensionInstallerService driverExtensionInstallerService)
    {
        _driverInitializationService = driverInitializationService;
        _windowService = windowService;
        _extensionInstallerService = extensionInstallerService;
        _screenshotService = screenshotService;
        _keyboardService = keyboardService;
        _selectionBuilder = selectionBuilder;
        _driverExtensionInstallerService = driverExtensionInstallerService;
    }

    public async Task<ISelectionApplicationData> StartSelectionAsync(IDescriptorProviderCore provider, ISelectionOptions options, Action runBeforeExtensionInstall = null, bool isMinimizedRequired = true)
    {
        if (provider == null || !CheckSelectionAvailable())
        {
            return null;
        }

        provider.Validation = null;
        var selection = _selectionBuilder.CreateSelection(provider.SelectionProvider, provider);
        var result = await StartSelectionAsync(selection, options, runBeforeExtensionInstall, isMinimizedRequired);
        await ProcessValidationsAsync(provider, runBeforeExtensionInstall);
        return result;
    }

    /// <summary>
    /// Studio's main window is minimized for the pick, when asked, and restored after it whatever
    /// its outcome; a cancelled pick gives null.
    /// </summary>
    public async Task<ISelectionApplicationData> StartSelectionAsync(ISelection selection, ISelectionOptions options, Action runBeforeExtensionInstall = null, bool isMinimizedRequired = true)
    {
        if (selection == null)
        {
            return null;
        }

        var minimized = isMinimizedRequired && _windowService.HideMainWindow();
        ISelectionData data;
        try
        {
            data = await selection.SelectAsync(options);
        }
        finally
        {
            if (minimized)
            {
                _windowService.RestoreMainWindow();
            }
        }

        var applicationData = data?.Selection?.FirstOrDefault();
        await ProcessApplicationDataAsync(applicationData);
        return applicationData;
    }

    /// <summary>
    /// Acts on what the provider left to it of the pick: an element that needs an extension gets
    /// it when the user agrees, once the caller has done what it must before (close its window),
    /// through Studio's installer when Studio has one, else through the driver's. The validation
    /// is acted on once.
    /// </summary>
    public async Task ProcessValidationsAsync(IDescriptorProviderCore provider, Action runBeforeExtensionInstall = null)
    {
        var validation = provider?.Validation;
        if (validation == null)
        {
            return;
        }

        provider.Validation = null;
        if (validation.ExtensionToInstall == ExtensionType.None)
        {
            return;
        }

        var question = new NodeValidationStatus { ExtensionToInstall = validation.ExtensionToInstall }.GetExtensionMessageSettings(false);
        if (await _windowService.ShowAsync(question) != MessageBoxResult.Yes)
        {
            return;
        }

        runBeforeExtensionInstall?.Invoke();
        if (_extensionInstallerService?.IsEnabled == true)
        {
            _extensionInstallerService.InstallExtension(validation.ExtensionToInstall);
        }
        else if (_driverExtensionInstallerService?.IsAvailable == true)
        {
            await _driverExtensionInstallerService.InstallExtensionAsync(validation.ExtensionToInstall);
        }
    }

    public Task ProcessApplicationDataAsync(ISelectionApplicationData applicationData)
    {
        return new SelectionResultProcessor(_screenshotService).ProcessApplicationDataAsync(applicationData);
    }

    /// <summary>The driver must be ready before anything can be indicated.</summary>
    public bool CheckSelectionAvailable() => _driverInitializationService?.Initialize() == true;

    /// <summary>Holding Ctrl and Shift while an indication starts turns on its debug mode.</summary>
    public bool IsDebugModeEnabled() => _keyboardService?.IsModifierPressed(ModifierKeys.Control | ModifierKeys.Shift) == true;
}
