using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Shared.Recorder.WindowsApi;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Configuration;

/// <summary>
/// Wires the automation core's services (selectors, the driver's operations, logging, the Windows
/// helpers) that the activities' and the designers' registries take as registered elsewhere; the
/// driver's desktop node and system object come from the driver loaded once (AutomationDriver).
/// </summary>
internal static class ServiceRegistry
{
    public static void Register(IServiceRegister register)
    {
        UiPath.Core.UiElement.DesktopNode = () => AutomationDriver.Desktop;
        register.RegisterSingleton<ITaggedLoggerFactory>(_ => new TaggedLoggerFactory());
        register.RegisterSingleton<ISelectorService>(_ => new SelectorService());
        register.RegisterSingleton<IWin32Service>(_ => new UiPath.Shared.Recorder.WindowsApi.Win32Service());
        register.RegisterSingleton<UiPath.Shared.Recorder.Design.Services.Contracts.IProcessService>(_ => new UiPath.Shared.Recorder.Design.Services.ProcessService());
        register.RegisterSingleton<IPlatformInfo>(_ => PlatformInfo.Instance);
        register.RegisterSingleton<IUIAutomationScopeInfoService>(_ => new UIAutomationScopeInfoService());
        register.RegisterSingleton<IUiDpiService>(_ => new UiDpiService());
        register.RegisterSingleton<IUiHighlightService>(r => new UiHighlightService(r.Get<IActivityActionService>()));
        register.RegisterSingleton<IOcrService>(_ => new OcrDummyService());
        register.RegisterSingleton<ICVRuntimeService>(_ => new UiPath.Vision.StandInCVRuntimeService());
        register.RegisterSingleton<IVisionService>(_ => new UiPath.Vision.StandInVisionService());
        register.RegisterSingleton<ITargetFindService>(r => new TargetFindService(r.Get<ISelectorService>(), r.Get<IDriverService>(), r.Get<IOcrService>(), r.Get<ISearchService>(), r.Get<IImageService>(), r.Get<IDriverAsyncService>()));
        register.RegisterSingleton<IDriverApplicationService>(r => new DriverApplicationService(r.Get<IDriverService>(), r.Get<IDriverBrowserService>(), r.Get<ISelectorService>(), r.Get<IWin32Service>(), r.Get<IImageService>()));
        register.RegisterSingleton<IImageService>(_ => new ImageService());
        register.RegisterSingleton<IEnvironmentService>(_ => new EnvironmentService());
        register.RegisterSingleton<IFileSystemService>(_ => new FileSystemService());
        register.RegisterSingleton<IAccessProviderService>(_ => new AccessProviderService());
        register.RegisterSingleton<IWindowsRegistryService>(_ => new WindowsRegistryService());
        register.RegisterSingleton<IUiSystemService>(_ => new UiSystemService());
        register.RegisterSingleton<ISynchronizationContextService>(_ => new SynchronizationContextService());
        register.RegisterSingleton<IEmbeddedResourceService>(_ => new EmbeddedResourceService());
        register.RegisterSingleton<IDriverService>(r => new DriverService(r.Get<ISelectorService>(), new Lazy<IDriverAsyncService>(() => r.Get<IDriverAsyncService>())));
        register.RegisterSingleton<IDriverAsyncService>(_ => new DriverAsyncService());
        register.RegisterSingleton<IDriverBrowserService>(_ => new DriverBrowserService(AutomationDriver.System));
        register.RegisterSingleton<IUiSystemX>(_ => new UiSystemX(AutomationDriver.System));
        register.RegisterSingleton<IActivityActionService>(r => new ActivityActionService(r.Get<IDriverService>()));
        register.RegisterSingleton<IDriverAsyncBrowserService>(r => new DriverAsyncBrowserService(r.Get<IDriverService>(), r.Get<IDriverAsyncService>(), r.Get<IDriverBrowserService>()));
        register.RegisterSingleton<INodeScreenshotService>(r => new NodeScreenshotService(r.Get<IDriverAsyncService>(), r.Get<IImageService>()));
        register.RegisterSingleton<IDriverCachedJsExecutorService>(_ => new DriverCachedJsExecutorService());
        register.RegisterSingleton<IWindowAreaService>(r => new WindowAreaService(r.Get<IDriverService>(), r.Get<IWin32Service>()));
        register.RegisterSingleton<ISearchService>(r => new SearchService(r.Get<ISelectorService>(), r.Get<IDriverService>()));
        register.RegisterSingleton<IDataExtractionService>(r => new DataExtractionService(r.Get<IDriverService>()));
        register.RegisterSingleton<ITextMatchingService>(r => new TextMatchingService(new Lazy<UiPath.Semantic.Activities.Services.Contracts.ITextItemMatchingService>(() => r.Get<UiPath.Semantic.Activities.Services.Contracts.ITextItemMatchingService>())));
        register.RegisterSingleton<IUiRoleService>(r => new UiRoleService(r.Get<IDriverAsyncService>()));
        register.RegisterSingleton<ISelectionService>(r => new SelectionService(r.Get<IDriverService>(), r.Get<IDriverAsyncService>(), r.Get<ISelectorService>(),
            r.Get<IUiRoleService>(), r.Get<IImageService>(), r.Get<IOcrService>(), r.Get<ICVRuntimeService>()));
        register.RegisterSingleton<IUiInputService>(r => new UiInputService(r.Get<IDriverService>(), r.Get<IDriverAsyncService>(), r.Get<IActivityActionService>()));
        register.RegisterSingleton<IFeaturesService>(_ => new FeaturesService());
        register.RegisterSingleton<ITargetingMethodsService>(_ => new TargetingMethodsService());
        register.RegisterSingleton<IProjectSettingsTargetingMethodsService>(_ => new ProjectSettingsTargetingMethodsService());
        register.RegisterSingleton<IDomainParserService>(_ => new DomainParserService());
        register.RegisterSingleton<IEnvironmentExecutionService>(_ => new EnvironmentExecutionService(isRuntime: true));
        register.RegisterSingleton<IInteractionModeService>(r => new InteractionModeService(r.Get<IEnvironmentExecutionService>()));
        register.RegisterSingleton<IApplicationWindowCacheFactory>(r => new ApplicationWindowCacheFactory(r.Get<IDriverService>()));
    }
}
