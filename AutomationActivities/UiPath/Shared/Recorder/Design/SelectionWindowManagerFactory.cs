/*
 * Builds SelectionWindowManager instances. The constructor takes the dispatcher, window builder
 * and feature service, and creates every other service itself once. Every manager made by this
 * factory shares those services. Create adds a window registry, a screen registry and transparency
 * hooks that are new for each call, then wires everything into a new manager.
 */
using System.Diagnostics.CodeAnalysis;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Design.Services;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Services;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Services;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using IWin32Service = UiPath.UIAutomationNext.Contracts.IWin32Service;

namespace UiPath.Shared.Recorder.Design;

internal class SelectionWindowManagerFactory : ISelectionWindowManagerFactory
{
    /// <summary>
    /// Passes a null feature service both to the WindowBuilder and to the factory. The builder's
    /// null-conditional checks treat that as WebView being disabled, and each manager receives a
    /// null IFeaturesService.
    /// </summary>
    public static ISelectionWindowManagerFactory Default { get; } = new SelectionWindowManagerFactory(
        new DispatcherService(),
        new WindowBuilder(null),
        null);
    private readonly IDispatcherService _dispatcherService;
    private readonly IWindowBuilder _windowBuilder;
    private readonly IProcessService _processService;
    private readonly IWin32Service _win32Service;
    private readonly IUiDpiService _uiDpiService;
    private readonly IKeyboardService _keyboardService;
    private readonly IElementScreenshotService _elementScreenshotService;
    private readonly ISimulatedInputProvider _simulatedInputProvider;
    private readonly ISystemParametersService _systemParametersService;
    private readonly ILinkedWindowsProvider _linkedWindowsProvider;
    private readonly ISelectionMessageBoxFactory _selectionMessageBoxFactory;
    private readonly IFeaturesService _featuresService;

    public SelectionWindowManagerFactory(
        IDispatcherService dispatcherService,
        IWindowBuilder windowBuilder,
        IFeaturesService featuresService)
    {
        _dispatcherService = dispatcherService;
        _windowBuilder = windowBuilder;
        _featuresService = featuresService;

        _processService = new ProcessService();
        // The DPI and Win32 services must be assigned before the screenshot service is built,
        // because it takes both. Reordering these lines would hand it nulls.
        _uiDpiService = new UiDpiService();
        _win32Service = new Win32Service();
        _keyboardService = new KeyboardService();
        _elementScreenshotService = new ElementScreenshotService(_uiDpiService, _win32Service);
        _simulatedInputProvider = new SimulatedInputProvider();
        _systemParametersService = new SystemParametersService();
        _linkedWindowsProvider = new LinkedWindowsProvider();
        _selectionMessageBoxFactory = new SelectionMessageBoxFactory();
    }

    public ISelectionWindowManager Create(
        IDescriptorProviderDesigner descriptorProvider,
        ISelectionInputProvider selectionProvider,
        ISelectionActions selectionActions)
    {
        // The window registry and transparency hooks are bound to this call's selectionProvider,
        // so they are never shared between managers. The screen registry uses the shared DPI
        // service.
        var windowsRegistry = new WindowRegistry(selectionProvider, _uiDpiService, _win32Service);
        var screenRegistry = new ScreenRegistry(_uiDpiService);
        var transparencyHooksProvider = new TransparencyHooksProvider(selectionProvider);

        return new SelectionWindowManager(
            descriptorProvider,
            _featuresService,
            selectionProvider,
            selectionActions,
            _dispatcherService,
            _windowBuilder,
            _elementScreenshotService,
            _processService,
            windowsRegistry,
            screenRegistry,
            transparencyHooksProvider,
            _keyboardService,
            _simulatedInputProvider,
            _systemParametersService,
            _linkedWindowsProvider,
            _selectionMessageBoxFactory);
    }
}
