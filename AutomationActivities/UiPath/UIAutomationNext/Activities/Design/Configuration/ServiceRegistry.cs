/*
 * Wires up the design-time service graph. Register maps each contract interface to a factory
 * lambda on the supplied IServiceRegister. Each lambda receives a resolver and fetches its
 * constructor arguments through Get inside the lambda body. Because of this, a service can name a
 * contract that is registered further down, so registration order here does not follow dependency
 * order. Most contracts use RegisterSingleton. A few providers and clients use Register instead,
 * and their factories still draw on the singleton services.
 */
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Recorder.Contracts;
using UiPath.UIAutomationNext.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Recorder.Design;
using UiPath.Shared.Recorder.Main;
using UiPath.Activities.Contracts;
using UiPath.Shared.Activities.Design.Contracts;
using IClipboardService = UiPath.UIAutomationNext.Activities.Design.Services.Contracts.IClipboardService;
using IKeyboardService = UiPath.UIAutomationNext.Activities.Design.Services.Contracts.IKeyboardService;

namespace UiPath.UIAutomationNext.Activities.Design.Configuration
{
    /// <summary>
    /// Static holder with no state of its own. Everything it does happens through the register
    /// passed to Register.
    /// </summary>
    internal static class ServiceRegistry
    {
        #region Services Registration

        /// <summary>
        /// Adds every design-time registration to the given register. No lambda body contains its
        /// own construction logic, so each service's behaviour is set by its constructor and by the
        /// contracts it asks the resolver for.
        /// </summary>
        public static void Register(IServiceRegister register)
        {
            // StudioWindowService reads IWin32Service, which is registered near the end of this
            // method. This is one example of dependencies resolving by contract rather than by
            // position.
            register.RegisterSingleton<IStudioWindowService>(r => new StudioWindowService(r.Get<IWin32Service>()));
            register.RegisterSingleton<IStudioGovernanceService>(r => new StudioGovernanceService(r.Get<ITaggedLoggerFactory>()));
            register.RegisterSingleton<IVariableManagementProvider>(_ => new VariableManagementProvider());
            register.RegisterSingleton<IVariableTypeProvider>(_ => new VariableTypeProvider());
            // Returns the existing StudioService.Instance instead of constructing a new object.
            // The registered singleton is therefore the same object that code reaching
            // StudioService.Instance directly would see.
            register.RegisterSingleton<IStudioService>(_ => StudioService.Instance);
            // SyncObjectsService depends on the object repository, the scope provider, validation
            // and user settings. Its scope provider is registered a few lines later in this
            // method, and IUserSettingsService much later.
            register.RegisterSingleton<ISyncObjectsService>(r => new SyncObjectsService(r.Get<IObjectRepositoryService>(),
                r.Get<IUIAutomationScopeProviderService>(),
                r.Get<IDomainParserService>(),
                r.Get<IUIATelemetryService>(),
                r.Get<IWindowService>(),
                r.Get<IUserSettingsService>(),
                r.Get<IActivityValidationService>()));

            register.RegisterSingleton<ISelectionScreenState>(_ => new SelectionScreenState());
            // The fully qualified name selects the DispatcherService from
            // UiPath.Shared.Activities.Design.Services. Window, image viewer, drop and
            // selection-screen services all receive this dispatcher through IDispatcherService.
            register.RegisterSingleton<IDispatcherService>(_ => new UiPath.Shared.Activities.Design.Services.DispatcherService());
            register.RegisterSingleton<IUIAutomationScopeProviderService>(r => new UIAutomationScopeProviderService(r.Get<IUIAutomationScopeInfoService>(), r.Get<IDriverService>(), r.Get<IActivityFactoryService>()));
            // SelectionProcessingService takes the IStudioService above and the
            // IProjectSettingsService registered just below it. It is later passed into both
            // DriverDescriptorProvider and SelectionScreenUIComponentFactory.
            register.RegisterSingleton<ISelectionProcessingService>(r => new SelectionProcessingService(
                r.Get<IDriverAsyncService>(), r.Get<ISelectionService>(), r.Get<IProjectSettingsService>(),
                r.Get<ISelectorService>(), r.Get<IDriverApplicationService>(), r.Get<IStudioService>(),
                r.Get<IProjectSettingsTargetingMethodsService>(), r.Get<ITaggedLoggerFactory>()));

            // ITargetValidationService, on the next line, receives whatever IOcrService resolves
            // to, so it gets an OcrDummyService here.
            register.RegisterSingleton<IOcrService>(_ => new OcrDummyService());
            register.RegisterSingleton<ITargetValidationService>(r => new TargetValidationService(
                r.Get<ISelectorService>(), r.Get<IDriverService>(), r.Get<IOcrService>(),
                r.Get<ISearchService>(), r.Get<IImageService>()));

            register.RegisterSingleton<IProjectSettingsService>(_ => new ProjectSettingsService());
            // ProjectSettingsMonitor reads IProjectService, which is registered on the following
            // line. DriverInitializationService later takes this monitor together with
            // IProjectSettingsService.
            register.RegisterSingleton<IProjectSettingsMonitor>(r => new ProjectSettingsMonitor(r.Get<IProjectService>()));
            register.RegisterSingleton<IProjectService>(_ => new ProjectService());
            register.RegisterSingleton<IExpressionTokenizerService>(_ => new ExpressionTokenizerService());
            register.RegisterSingleton<ISemanticAnalyticsService>(r => new SemanticAnalyticsService(r.Get<IUIATelemetryService>(),
                r.Get<ISelectorService>(), r.Get<IExpressionTokenizerService>(), r.Get<IArgumentStringViewService>()));
            register.RegisterSingleton<IWindowPositionService>(_ => new WindowPositionService());
            register.RegisterSingleton<IAdvancedAnalysisService>(r => new AdvancedAnalysisService(
                r.Get<ISelectorService>(),
                r.Get<IDriverAsyncService>(),
                r.Get<ISearchService>(),
                r.Get<ITaggedLoggerFactory>()));
            // This uses Register, not RegisterSingleton. DriverDescriptorProvider below pulls this
            // contract, so each descriptor provider built through the resolver asks for its own
            // selection provider entry.
            register.Register<IDriverSelectionProvider>(r => new UiPath.UIAutomationNext.Recorder.DriverSelectionProvider(r.Get<IDriverService>(), r.Get<ISelectorService>()));
            register.RegisterSingleton<IDriverSelectionValidationService>(r => new UiPath.UIAutomationNext.Recorder.DriverSelectionValidationService(r.Get<IDriverService>()));
            register.RegisterSingleton<IAutoAnchorService>(_ => new AutoAnchorService());
            // DriverDescriptorProvider has the widest constructor in the method. It gathers
            // driver, selection, targeting, semantic, computer-vision, native-text, telemetry and
            // settings services. Like the selection provider, it goes through Register.
            register.Register<IDriverDescriptorProvider>(r => new DriverDescriptorProvider(r.Get<IDriverSelectionProvider>(),
                r.Get<IDriverAsyncService>(), r.Get<IApplicationWindowCacheFactory>(), r.Get<IAutoAnchorService>(),
                r.Get<ISelectionService>(), r.Get<ITargetFindService>(), r.Get<IDriverApplicationService>(),
                r.Get<IDriverSelectionValidationService>(), r.Get<IApplicationNameProvider>(), r.Get<ISelectorService>(),
                r.Get<ITargetValidationService>(), r.Get<INativeTextSelectionProvider>(),
                r.Get<IComputerVisionSelectionProvider>(), r.Get<ISemanticSelectionProvider>(),
                r.Get<IStudioService>(), r.Get<IDomainParserService>(), r.Get<ITaggedLoggerFactory>(),
                r.Get<ISelectionProcessingService>(), r.Get<ISelectionScreenUIComponentFactory>(),
                r.Get<IValueConverterProvider>(), r.Get<IUIATelemetryService>(), r.Get<IScreenProvider>(), r.Get<IEnvironmentExecutionService>(),
                r.Get<IProjectSettingsService>(), r.Get<ITargetingMethodsService>(), r.Get<IFeaturesService>(), r.Get<ISemanticGroupHighlightService>(), r.Get<ISearchService>(),
                r.Get<ISelectionNodeFilteringService>(), r.Get<ISemanticActivityConsumptionService>(),
                r.Get<IAdvancedAnalysisService>(), r.Get<ITargetFindInferNodeService>(), r.Get<IOperationContextService>()));
            register.RegisterSingleton<IDesignTimeTargetFindService>(r => new DesignTimeTargetFindService(r.Get<IArgumentStringViewService>(),
                r.Get<ITargetFindService>(), r.Get<IUIAutomationScopeProviderService>(), r.Get<IWindowService>(),
                r.Get<ISelectorService>(), r.Get<IActivityFactoryService>()));

            // The collection service and the upload service it depends on are both registered as
            // singletons. The upload service is declared right after this line.
            register.RegisterSingleton<IDesignTimeDataCollectionService>(r => new DesignTimeDataCollectionService(
                r.Get<IDesignTimeDataCollectionUploadService>(),
                r.Get<INodeScreenshotService>(),
                r.Get<IUIATelemetryService>(),
                r.Get<ITaggedLoggerFactory>()));

            // The upload service and the upload client below share ISemanticServerLocatorService
            // and IHttpClientFactory. The service additionally reads file system, access, project
            // settings and environment services.
            register.RegisterSingleton<IDesignTimeDataCollectionUploadService>(r => new DesignTimeDataCollectionUploadService(
                r.Get<ISemanticServerLocatorService>(),
                r.Get<IHttpClientFactory>(),
                r.Get<IFileSystemService>(),
                r.Get<IAccessProviderService>(),
                r.Get<IProjectSettingsService>(),
                r.Get<IEnvironmentService>(),
                r.Get<ITaggedLoggerFactory>()));

            // The upload client goes through Register, not RegisterSingleton. It takes only the
            // locator, the HTTP client factory and the logger factory.
            register.Register<IDesignTimeDataCollectionUploadClient>(r => new DesignTimeDataCollectionUploadClient(
                r.Get<ISemanticServerLocatorService>(),
                r.Get<IHttpClientFactory>(),
                r.Get<ITaggedLoggerFactory>()));

            register.RegisterSingleton<IConsumptionHeaderService>(_ => new DesignTimeConsumptionHeaderService());
            register.RegisterSingleton<IWebViewService>(_ => new WebViewService());
            register.RegisterSingleton<IStudioCodedWfService>(_ => new StudioCodedWfService());
            // This forms a chain of coded-workflow services. GenerateCodedWfService and
            // WizardToCodedWfService both ask for IStudioCodedWfService. The wizard service also
            // takes IGenerateCodedWfService and the detached model item factory registered further
            // down.
            register.RegisterSingleton<IGenerateCodedWfService>(r => new GenerateCodedWfService(r.Get<IStudioCodedWfService>()));
            register.RegisterSingleton<IWizardToCodedWfService>(r => new WizardToCodedWfService(r.Get<IDetachedModelItemFactory>(),
                r.Get<IGenerateCodedWfService>(), r.Get<IStudioCodedWfService>()));
            // The contract and implementation are written with full names from
            // UiPath.Shared.Activities.Services, which places this registration under that
            // namespace's IAttachedDataService.
            register.RegisterSingleton<UiPath.Shared.Activities.Services.Interfaces.IAttachedDataService>(_ =>
                new UiPath.Shared.Activities.Services.AttachedDataService());
            register.RegisterSingleton<ITargetAttachedDataService>(_ => new TargetAttachedDataService());
            // ExtensionInstallProvider, on the following line, wraps this installer service.
            // UISelectionService also receives it directly.
            register.RegisterSingleton<IExtensionInstallerService>(r => new ExtensionInstallerService(
                r.Get<IWindowService>(), 
                r.Get<IProcessService>(), 
                r.Get<IJavaExtensionService>(),
                r.Get<ITaggedLoggerFactory>()));
            register.RegisterSingleton<IExtensionInstallProvider>(r => new ExtensionInstallProvider(r.Get<IExtensionInstallerService>()));
            register.RegisterSingleton<IWidgetSupportInfoService>(_ => new WidgetSupportInfoService());
            register.RegisterSingleton<ICopyPasteRepairService>(_ => new CopyPasteRepairService());
            register.RegisterSingleton<IObjectRepositoryDropService>(r => new ObjectRepositoryDropService(r.Get<IWindowService>(),
                r.Get<IDispatcherService>()));
            register.RegisterSingleton<ISemanticSelectionProvider>(r => new SemanticSelectionProvider(r.Get<IDriverAsyncService>()));
            register.RegisterSingleton<IComputerVisionSelectionProvider>(r => new ComputerVisionSelectionProvider(r.Get<IDriverAsyncService>(), r.Get<IStudioService>()));
            // ObjectRepositoryService and ObjectRepositoryMatchingService are both singletons. The
            // repository service depends on the matching service, which is registered just after
            // it.
            register.RegisterSingleton<IObjectRepositoryService>(r => new ObjectRepositoryService(r.Get<IStudioService>(),
                r.Get<IArgumentStringViewService>(), r.Get<IDomainParserService>(), r.Get<ISelectorService>(),
                r.Get<IObjectRepositoryMatchingService>(), r.Get<ITaggedLoggerFactory>()));
            register.RegisterSingleton<IObjectRepositoryMatchingService>(r =>
                new ObjectRepositoryMatchingService(r.Get<IDriverService>(), r.Get<ISelectorService>(),
                    r.Get<ITargetFindService>(), r.Get<ITaggedLoggerFactory>()));
            register.RegisterSingleton<IPlatformPersistenceService>(_ => new PlatformPersistenceService());
            // AncestryPersistenceService and DesignTimeTargetImagePersistenceService both resolve
            // IPlatformPersistenceService. The image persistence service uses Register rather than
            // RegisterSingleton.
            register.RegisterSingleton<IAncestryPersistenceService>(r => new AncestryPersistenceService(r.Get<IPlatformPersistenceService>()));
            register.RegisterSingleton<IStudioDotnetRuntime>(r => new StudioDotnetRuntime(r.Get<ITaggedLoggerFactory>()));
            register.Register<IDesignTimeTargetImagePersistenceService>(r => new DesignTimeTargetImagePersistenceService(r.Get<IPlatformPersistenceService>()));
            register.RegisterSingleton<IProcessUserSettingsService>(r => new ProcessUserSettingsService());
            // IUserSettingsService is bound to WebUserSettingsService from PlatformWeb.Services.
            register.RegisterSingleton<IUserSettingsService>(_ => new PlatformWeb.Services.WebUserSettingsService());
            // DiscoverFieldsService takes the IScreenshotService from
            // UiPath.Semantic.Activities.Services.Contracts. This is a different contract from the
            // UIAutomationNext IScreenshotService registered later, which TabSelection and
            // UISelectionService use.
            register.RegisterSingleton<IDiscoverFieldsService>(r => new DiscoverFieldsService(
                r.Get<ISemanticRuntimeService>(), 
                r.Get<IDriverApplicationService>(),
                r.Get<ISaveAndRestoreStudioFactory>(),
                r.Get<IBrowserTabsService>(),
                r.Get<IDiscoverFieldsProgressScopeFactory>(),
                r.Get<UiPath.Semantic.Activities.Services.Contracts.IScreenshotService>(),
                r.Get<IBrowserDebuggerScopeFactory>(),
                r.Get<IStudioWindowService>(),
                r.Get<ISemanticActivityConsumptionService>(),
                r.Get<IOperationContextService>()));
            // The progress-scope factory below is built from this factory, so both stay single
            // shared instances.
            // The logger is registered by the platform a view model starts, so it is read when an
            // injector is made.
            register.RegisterSingleton<IUiaSkeletonInjectorFactory>(r => new UiaSkeletonInjectorFactory(r.Get<IEmbeddedResourceService>(), r.GetLazy<IBaseLogger>(), r.Get<IDriverCachedJsExecutorService>()));
            register.RegisterSingleton<IDiscoverFieldsProgressScopeFactory>(r => new DiscoverFieldsProgressScopeFactory(r.Get<IUiaSkeletonInjectorFactory>()));
            register.RegisterSingleton<IImageViewerService>(r => new ImageViewerService(r.Get<IDispatcherService>(), r.Get<IWindowService>()));
            register.RegisterSingleton<IMessageBoxService>(r => new MessageBoxService());
            // The resolver object itself is passed to the constructor instead of individual
            // services.
            register.RegisterSingleton<IObjectRepositoryPlatformSupport>(r => new ObjectRepositoryPlatformSupport(r));
            register.RegisterSingleton<IOfflineEditorService>(r => new OfflineEditorService(r.Get<ISelectionScreenUIComponentFactory>(), r.Get<IWindowBuilderService>()));
            register.RegisterSingleton<IScreenProvider>(r => new ScreenProvider(r.Get<UiPath.Shared.Recorder.Services.Contracts.IUiDpiService>()));
            register.RegisterSingleton<IValueConverterProvider>(_ => new ValueConverterProvider());
            // SelectionScreenUIComponentFactory receives the resolver as its last argument, after
            // thirteen resolved services. DriverDescriptorProvider and OfflineEditorService both
            // take this factory.
            register.RegisterSingleton<ISelectionScreenUIComponentFactory>(r => new SelectionScreenUIComponentFactory(r.Get<IDispatcherService>(), r.Get<ITargetingMethodsService>(),
                r.Get<IStudioService>(), r.Get<IUserSettingsService>(), r.Get<IWindowService>(), r.Get<IFeaturesService>(), r.Get<IProcessService>(),
                r.Get<ISelectionProcessingService>(), r.Get<ISelectionService>(), r.Get<ISelectorService>(),
                r.Get<IArgumentStringViewService>(), r.Get<IProcessUserSettingsService>(), r.Get<IDriverAsyncService>(), r));
            // Selection windows are built through a three-step chain. SelectionBuilder uses
            // SelectionWindowManagerFactory, which uses IWindowBuilder, and IWindowBuilder reads
            // IFeaturesService.
            register.RegisterSingleton<ISelectionWindowManagerFactory>(r => new SelectionWindowManagerFactory(r.Get<IDispatcherService>(), r.Get<IWindowBuilder>(), r.Get<IFeaturesService>()));
            register.RegisterSingleton<IWindowBuilder>(r => new WindowBuilder(r.Get<IFeaturesService>()));
            register.RegisterSingleton<ISelectionBuilder>(r => new SelectionBuilder(r.Get<IDispatcherService>(), r.Get<ISelectionWindowManagerFactory>()));
            // WindowService and WindowAsyncService both build on IStudioWindowService,
            // IDispatcherService and IMessageBoxService. Only WindowService additionally takes
            // IWin32Service.
            register.RegisterSingleton<IWindowService>(r => new WindowService(r.Get<IStudioWindowService>(), 
                r.Get<IDispatcherService>(), r.Get<IWin32Service>(), r.Get<IMessageBoxService>()));
            register.RegisterSingleton<IWindowAsyncService>(r => new WindowAsyncService(r.Get<IStudioWindowService>(), r.Get<IDispatcherService>(), r.Get<IMessageBoxService>()));
            register.RegisterSingleton<ILoadingService>(r => new LoadingService(r.Get<IWindowService>()));
            register.RegisterSingleton<IWindowBuilderService>(r => new WindowBuilderService(r.Get<IFeaturesService>()));
            // IKeyboardService is the alias from the using directives, bound to the
            // Design.Services.Contracts interface. UISelectionService resolves it through the same
            // alias.
            register.RegisterSingleton<IKeyboardService>(r => new KeyboardService());
            // IClipboardService is likewise bound by its alias to the Design.Services.Contracts
            // interface.
            register.RegisterSingleton<IClipboardService>(r => new ClipboardService());
            register.RegisterSingleton<IBrowserTabsService>(r => new BrowserTabsService(r.Get<IDriverAsyncService>(), r.Get<IDriverAsyncBrowserService>(),
                r.Get<IPlatformInfo>(), r.Get<UiPath.UIAutomationNext.API.IUIAutomationClient>(), r.Get<ITaggedLoggerFactory>()));
            // TabSelection takes the UIAutomationNext IScreenshotService and the
            // IBrowserTabsService registered just above it.
            register.RegisterSingleton<ITabSelection>(r => new TabSelection(r.Get<IDriverApplicationService>(), r.Get<IDriverAsyncService>(), r.Get<ITaggedLoggerFactory>(),
                r.Get<ISaveAndRestoreStudioFactory>(), r.Get<UiPath.UIAutomationNext.Contracts.IScreenshotService>(), r.Get<IBrowserTabsService>()));
            register.RegisterSingleton<IOpenApplicationService>(r => new OpenApplicationService(r.Get<IProcessService>(), r.Get<ISelectorService>(),
                r.Get<IDriverApplicationService>(), r.Get<IDriverAsyncService>(), r.Get<IWindowService>()));
            // DetachedModelItemFactory depends on the expression editor factory, which is
            // registered on the next line.
            register.RegisterSingleton<IDetachedModelItemFactory>(r => new DetachedModelItemFactory(r.Get<ISimpleExpressionEditorFactory>()));
            register.RegisterSingleton<ISimpleExpressionEditorFactory>(r => new SimpleExpressionEditorFactory());
            register.RegisterSingleton<IStudioLegacyPropertiesPanelService>(r => new StudioLegacyPropertiesPanelService());
            register.RegisterSingleton<IDriverFactoryService>(_ => new DriverFactoryService());
            register.RegisterSingleton<IDriverInitializationService>(r => new DriverInitializationService(r.Get<IProjectSettingsService>(),
                r.Get<IProjectSettingsMonitor>(), r.Get<IDriverFactoryService>(), r.Get<IUiSystemService>(), r.Get<IWindowService>()));
            // UISelectionService combines driver initialization, extension installation, selection
            // building, keyboard and screenshot services, along with several other services.
            register.RegisterSingleton<IUISelectionService>(r => new UISelectionService(r.Get<IDriverInitializationService>(), r.Get<IWindowService>(), r.Get<IExtensionInstallerService>(), r.Get<IProcessService>(), r.Get<UiPath.UIAutomationNext.Contracts.IScreenshotService>()
            , r.Get<IStudioService>(), r.Get<IEnvironmentService>(), r.Get<IKeyboardService>(), r.Get<IDriverService>(), r.Get<ITargetingMethodsService>(),
                r.Get<ISelectionBuilder>(), r.Get<IDriverExtensionInstallerService>()));
            register.RegisterSingleton<IAutodetectService>(r => new AutodetectService(r.Get<IActivityActionService>(),
                r.Get<IDriverBrowserService>(), r.Get<IWindowService>(), r.Get<ILoadingService>(), r.Get<ITargetFindService>(),
                r.Get<IArgumentStringViewService>(), r.Get<IUIAutomationScopeProviderService>(), r.Get<IInteractionModeService>()));
            register.RegisterSingleton<INativeTextSelectionProvider>(r => new NativeTextSelectionProvider());
            // Registered under the one Win32 contract, the name that ElementScreenshotService,
            // ApplicationWindowsService and the window services ask for.
            register.RegisterSingleton<IWin32Service>(r => new UiPath.Shared.Recorder.WindowsApi.Win32Service());
            register.RegisterSingleton<IElementScreenshotService>(r => new UiPath.Shared.Recorder.Design.Services.ElementScreenshotService(r.Get<UiPath.Shared.Recorder.Services.Contracts.IUiDpiService>(), r.Get<IWin32Service>()));
            // This is the UIAutomationNext IScreenshotService, implemented by
            // InformativeScreenshotService. TabSelection, UISelectionService and
            // ObjectRepositoryProvider ask for this contract by its full name.
            register.RegisterSingleton<UiPath.UIAutomationNext.Contracts.IScreenshotService>(_ => new InformativeScreenshotService());
            // ObjectRepositoryProvider goes through Register. Its factory still pulls the
            // singleton repository, matching, screenshot and Win32 services.
            register.Register<IObjectRepositoryProvider>(r => new ObjectRepositoryProvider(r.Get<IObjectRepositoryService>(),
                r.Get<IObjectRepositoryMatchingService>(), r.Get<ISelectorService>(), r.Get<UiPath.UIAutomationNext.Contracts.IScreenshotService>(), r.Get<IWin32Service>()));
            register.RegisterSingleton<IApplicationProcessService>(r => new ApplicationProcessService(r.Get<IWin32Service>(), r.Get<IWindowService>()));
            register.RegisterSingleton<IApplicationWindowsService>(r => new ApplicationWindowsService(r.Get<IWin32Service>(), r.Get<IDispatcherService>(), r.Get<ITaggedLoggerFactory>()));
            register.RegisterSingleton<IDesignDataExtractionService>(r => new DesignDataExtractionService(r.Get<IArgumentStringViewService>(),r.Get<IDataExtractionService>()));
            // The execution service is created with isRuntime set to false for this design-time
            // graph. DriverDescriptorProvider resolves it through IEnvironmentExecutionService.
            register.RegisterSingleton<IEnvironmentExecutionService>(_ => new EnvironmentExecutionService(isRuntime: false));
        }

        #endregion
    }
}
