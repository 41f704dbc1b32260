/*
 * Wires the package's runtime services into an IServiceRegister. Most calls map an interface to a
 * lambda that builds the implementation and pulls its constructor arguments through r.Get, so
 * resolving one service also resolves the graph beneath it. The composite services are filled
 * inside their own lambdas: the validation service gets per-activity validators and constraint
 * providers, each governance service gets one rule validator, and two private helpers build the
 * fault analyzer and fault recovery registries. Together these feed the runtime analysis chain, in
 * which IRuntimeActivityMonitorService depends on IRuntimeActivityAnalyzer, that depends on
 * IActivityRecoveryService, and that uses IActivityFaultAnalyzer and
 * IActivityFaultRecoveryRegistry. Every dependency is fetched inside a lambda, so an entry may
 * name a service registered further down the file.
 */
using UiPath.Semantic.Activities;
using UiPath.Semantic.Activities.Contracts.Services;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.ComputerUse;
using UiPath.UIAutomationNext.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Rules.Security;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Recovery;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Configuration;
/// <summary>
/// Holds no state. Register is the only entry point, and the two fault helpers are private to this
/// class.
/// </summary>
internal static class ServiceRegistry
{
    /// <summary>
    /// Only registers factories. Every constructor call in this class sits inside a lambda or
    /// delegate, so no service is built while this method runs. It also calls
    /// RegisterFaultAnalyzers and RegisterFaultHandlers, so a caller needs only this one call to
    /// get the full graph.
    /// </summary>
    public static void Register(IServiceRegister register)
    {
        // Takes twelve dependencies in constructor order. PopupInformationService at the end of
        // Register consumes this service, so changes here reach every popup analyzer that uses
        // popup information.
        register.RegisterSingleton<ICaptureElementsService>(r => new CaptureElementsService(r.Get<ISemanticRuntimeService>(), r.Get<IDriverService>(), r.Get<ISelectionService>(), r.Get<IFeaturesService>(), r.Get<INodeScreenshotService>(), r.Get<ICVRuntimeService>(), r.Get<IUiRoleService>(), r.Get<ISemaJsRunnerService>(), r.Get<IProjectSettingsTargetingMethodsService>(), r.Get<ITaggedLoggerFactory>(), r.Get<IDriverAsyncService>(), r.Get<IDriverBrowserService>()));
        // ClosePopupRecovery in RegisterFaultHandlers receives this handler, so changing its
        // dependencies also changes that recovery step.
        register.RegisterSingleton<IRuntimePopupHandlerService>(r => new RuntimePopupHandlerService(r.Get<IActivityActionService>(), r.Get<IDriverService>(), r.Get<IDriverAsyncService>(), r.Get<ITextMatchingService>(), r.Get<ITargetFindService>(), r.Get<IDriverApplicationService>(), r.Get<ISelectorService>(), r.Get<ITaggedLoggerFactory>()));

        // Has no constructor dependencies. The A4R governance service, the runtime analyzer and
        // the analyzer collection service each receive it alongside ITaggedLoggerFactory.
        register.RegisterSingleton<IRuntimeLoggerFactory>(r => new RuntimeLoggerFactory());
        register.RegisterSingleton<IRuntimeBrowserService>(r => new RuntimeBrowserService(r.Get<ISelectorService>(), r.Get<IEnvironmentService>()));
        register.RegisterSingleton<IUiElementProviderService>(r => new UiElementProviderService());
        // Head of the runtime analysis chain, with sixteen dependencies.
        // IRuntimeDataCollectionService, IRuntimeActivityAnalyzer and both governance services are
        // registered later in this method. That works because the lookups run only when this
        // lambda runs, not at registration.
        register.RegisterSingleton<IRuntimeActivityMonitorService>(r => new RuntimeActivityMonitorService(r.Get<IRuntimeDataCollectionService>(), r.Get<IRuntimeActivityAnalyzer>(),
            r.Get<IExternalPackagesService>(), r.Get<ISAPIntegrationService>(), r.Get<ISynchronizationContextService>(), r.Get<IAccessProviderService>(), r.Get<IRuntimeUIAutomationClientService>(),
            r.Get<IRuntimeGovernanceService>(), r.Get<IRuntimeProjectSettingsService>(), r.Get<IRuntimeTestingIntegrationService>(), r.Get<IConsumptionHeaderService>(),
            r.Get<ISAPMonitoringService>(), r.Get<IOperationContextService>(), r.Get<ITaggedLoggerFactory>(), r.Get<IOperationContextStrategyFactory>(), r.Get<IA4RRuntimeGovernanceService>()));
        // The DPI service is written with its full namespace because no using directive here
        // imports it. The same type is requested again by ActivityFaultAnalyzer.
        register.RegisterSingleton<IRuntimeDataCollectionService>(r => new RuntimeDataCollectionService(r.Get<IRuntimeMonitorDataCollectionUploadService>(), r.Get<IDriverService>(),
            r.Get<IDriverBrowserService>(), r.Get<UiPath.Shared.Recorder.Services.Contracts.IUiDpiService>(), r.Get<IEnvironmentService>(), r.Get<IVisionService>(), r.Get<IImageService>(), r.Get<ISelectorService>(), r.Get<ITaggedLoggerFactory>()));
        // The monitor upload service and the service registered next under
        // IRuntimeAIRDataCollectionUploadService take the same five dependencies in the same
        // order. The first feeds RuntimeDataCollectionService and the second feeds the analyzer
        // collection service.
        register.RegisterSingleton<IRuntimeMonitorDataCollectionUploadService>(r => new RuntimeMonitorDataCollectionUploadService(r.Get<IFileSystemService>(), r.Get<IEnvironmentService>(), r.Get<IHttpClientFactory>(), r.Get<IAccessProviderService>(), r.Get<ITaggedLoggerFactory>()));
        // This entry's interface and implementation carry different names, so search by
        // IRuntimeAIRDataCollectionUploadService to find its consumer,
        // RuntimeAnalyzerCollectionService.
        register.RegisterSingleton<IRuntimeAIRDataCollectionUploadService>(r => new RuntimeFaultDataCollectionUploadService(r.Get<IFileSystemService>(), r.Get<IEnvironmentService>(), r.Get<IHttpClientFactory>(), r.Get<IAccessProviderService>(), r.Get<ITaggedLoggerFactory>()));
        register.RegisterSingleton<IOrchestratorNotificationService>(r => new OrchestratorNotificationService(r.Get<IAccessProviderService>(), r.Get<IHttpClientFactory>(), r.Get<ITaggedLoggerFactory>()));
        // Needs nothing from the resolver, so the lambda parameter is discarded with _.
        // RuntimeUIAutomationClientService two lines down receives both this locator and the
        // telemetry service.
        register.RegisterSingleton<IDriverLocatorService>(_ => new DriverLocatorService());
        // The telemetry contract lives in another namespace and is named in full. The analyzer
        // collection service requests it under the same full name.
        register.RegisterSingleton<UiPath.UIAutomationCore.Services.Contracts.IUIATelemetryService>(_ => new UiPath.UIAutomationCore.Services.ActivityTelemetryHandler());
        // Depends on IUpdateServiceClientInstallationIdService, which is registered further down,
        // and the activity monitor above depends on this client.
        register.RegisterSingleton<IRuntimeUIAutomationClientService>(r => new RuntimeUIAutomationClientService(r.Get<IDriverLocatorService>(), r.Get<IAccessProviderService>(), r.Get<UiPath.UIAutomationCore.Services.Contracts.IUIATelemetryService>(), r.Get<IDriverService>(), r.Get<ISAPIntegrationService>(), r.Get<IUpdateServiceClientInstallationIdService>(), r.Get<IOperationContextService>(), r.Get<ITaggedLoggerFactory>()));
        register.RegisterSingleton<IActivityFactoryService>(r => new ActivityFactoryService(r.Get<IProjectSettingsService>(), r.Get<IStudioService>(), r.Get<IWindowsRegistryService>()));
        register.RegisterSingleton<ITargetFindInferNodeService>(r => new TargetFindInferNodeService(r.Get<IDriverAsyncService>(), r.Get<IUiRoleService>()));

        // UI Task Services
        register.RegisterSingleton<IArgumentStringViewService>(r => new Design.Services.ArgumentStringViewService(r.Get<ISelectorService>()));
        // Combines the runtime browser service with the selector and argument string view
        // services. VerifyExecutionService and the runtime analyzer both rely on the argument view
        // service registered just above.
        register.RegisterSingleton<IRuntimeTargetArgumentsResolver>(r => new RuntimeTargetArgumentsResolver(r.Get<IRuntimeBrowserService>(), r.Get<ISelectorService>(), r.Get<IArgumentStringViewService>()));
        register.RegisterSingleton<ICVTableExtractionService>(r => new CVTableExtractionService());
        // Depends on the table extraction service registered on the line before, plus image,
        // input, vision and window area services.
        register.RegisterSingleton<IScrollableExtractionService>(r => new ScrollableExtractionService(r.Get<IImageService>(), r.Get<IUiInputService>(), r.Get<ICVRuntimeService>(), r.Get<ICVTableExtractionService>(), r.Get<IVisionService>(), r.Get<IWindowAreaService>()));

        // The validation service is assembled inside its factory, so every validator and
        // constraint provider below is created when this lambda runs and shares the services
        // resolved from r.
        register.RegisterSingleton<IActivityValidationService>(r =>
        {
            // IEnvironmentExecutionService is the only constructor argument. Per-activity
            // behaviour arrives through three Register overloads: without a type, with a type
            // argument, or with a Type object for generic activities.
            var v = new ActivityValidationService(r.Get<IEnvironmentExecutionService>());
            // default val, no constraints
            v.Register(new ActivityTargetValidator(r.Get<ISelectorService>(), r.Get<ITargetingMethodsService>()));

            // Keyed to the application card activity type. The next validator, for NClosePopup,
            // needs no service at all.
            v.Register<NApplicationCard>(new ApplicationCardValidator(r.Get<ISelectorService>()));
            v.Register<NClosePopup>(new ClosePopupValidator());

            // default val, constraints
            v.Register<NClick>(new ClickValidator(r.Get<ISelectorService>()));
            // The type, hover and scroll validators follow the same pattern. Only
            // MouseScrollValidator is built without the selector service.
            v.Register<NTypeInto>(new TypeIntoValidator(r.Get<ISelectorService>()));
            v.Register<NHover>(new HoverValidator(r.Get<ISelectorService>()));
            v.Register<NMouseScroll>(new MouseScrollValidator());
            // default constraints
            v.Register<ITargetBase>(new TargetBaseConstraintsProvider());
            // specialized constraints
            v.Register<NClick>(new ClickConstraintProvider(r.Get<ISelectorService>()));
            // NClick, NTypeInto and NHover are each registered twice: once with a validator above
            // and once with a constraint provider here. TypeIntoConstraintProvider additionally
            // needs the interaction mode service.
            v.Register<NTypeInto>(new TypeIntoConstraintProvider(r.Get<IInteractionModeService>(), r.Get<ISelectorService>()));
            v.Register<NHover>(new HoverConstraintProvider(r.Get<ISelectorService>()));

            // other activities
            v.Register<NSelectItem>(new SelectItemValidator());
            v.Register<NGoToUrl>(new GoToUrlValidator());
            v.Register<NInjectJsScript>(new InjectJsScriptValidator());
            // An unbound generic such as NExtractFormDataGeneric<> cannot be written as a C# type
            // argument, so it is passed as a Type object through the non-generic overload.
            v.Register(typeof(NExtractFormDataGeneric<>), new ExtractFormDataValidator());
            v.Register<NFillForm>(new FillFormValidator(r.Get<ISelectorService>()));
            v.Register<NSetValue>(new SetValueValidator(r.Get<ISelectorService>()));
            v.Register<NSetRuntimeBrowser>(new SetRuntimeBrowserValidator());

            // get attribute and extract data share one validator for the plain and the generic activity
            var getAttribute = new GetAttributeValidator();
            v.Register<NGetAttribute>(getAttribute);
            // This is the same instance registered for NGetAttribute on the line above, so both
            // activity forms share any state the validator holds. The extract data pair below
            // follows the same pattern.
            v.Register(typeof(NGetAttributeGeneric<>), getAttribute);

            var extractData = new ExtractDataValidator();
            v.Register<NExtractData>(extractData);
            v.Register(typeof(NExtractDataGeneric<>), extractData);


            // activities without an interactable target
            v.Register<NDragAndDrop>(new DragAndDropValidator());
            v.Register<NSetBrowserData>(new SetBrowserDataValidator());
            // constraints
            v.Register<NGetBrowserData>(new GetBrowserDataConstraintsProvider());
            // NSetBrowserData now has both a validator and a constraints provider, while
            // NGetBrowserData on the line above has only a constraints provider.
            v.Register<NSetBrowserData>(new SetBrowserDataConstraintsProvider());
            v.Register<NSAPSelectDatesInCalendar>(new NSAPSelectDatesInCalendarValidator());
            v.Register<NSAPClickPictureOnScreen>(new NSAPClickPictureOnScreenValidator());
            v.Register<NSAPLogon>(new NSAPLogonValidator());
            // Of the four validators keyed to NSAP activity types, only this one needs the
            // selector service.
            v.Register<NSAPTableCellScope>(new SAPTableCellScopeValidator(r.Get<ISelectorService>()));
            // Returns the filled service, so whatever resolves IActivityValidationService already
            // holds every registration made above.
            return v;
        });

        register.RegisterSingleton<IRuntimeGovernanceService>(r =>
        {
            // Starts empty and receives its single rule validator, built on the driver service,
            // before the lambda returns it.
            var g = new RuntimeGovernanceService();
            g.Register(new WhitelistBlacklistAppsUrlsRuntimeRuleValidator(r.Get<IDriverService>()));

            return g;
        });
        // Mirrors the governance service above with its own rule validator type, but also takes
        // IRuntimeLoggerFactory. The runtime analyzer, the analyzer config service and the
        // activity monitor depend on it.
        register.RegisterSingleton<IA4RRuntimeGovernanceService>(r =>
        {
            var g = new A4RRuntimeGovernanceService(r.Get<IRuntimeLoggerFactory>());
            g.Register(new A4RWhitelistBlacklistAppsUrlsRuntimeRuleValidator(r.Get<IDriverService>()));

            return g;
        });

        // Verify execution
        register.RegisterSingleton(r => (IVerifyExecutionStrategyFactory)new VerifyExecutionStrategyFactory(r.Get<IDriverService>(), r.Get<IDriverAsyncService>(), r.Get<IVisionService>(), r.Get<IActivityActionService>()));
        // These two entries use the RegisterSingleton call without a type argument, and the cast
        // on the new object decides which interface the entry is registered under.
        // VerifyExecutionService uses the strategy factory from the previous line and the activity
        // monitor registered near the top of Register.
        register.RegisterSingleton(r => (IVerifyExecutionService)new VerifyExecutionService(r.Get<IVerifyExecutionStrategyFactory>(), r.Get<IRuntimeActivityMonitorService>(), r.Get<IRuntimeTargetArgumentsResolver>(), r.Get<IDriverService>()));

        register.RegisterSingleton<IExternalUIAutomationScopeService>(r => new ExternalUIAutomationScopeService(r.Get<IDriverService>(), r.Get<IApplicationWindowCacheFactory>()));
        register.RegisterSingleton<IRuntimeProjectSettingsService>(r => new RuntimeProjectSettingsService(r.Get<IUiSystemService>()));
        // The only argument is passed by name as loggerFactory.
        register.RegisterSingleton<IUpdateServiceClientInstallationIdService>(r => new UpdateServiceClientInstallationIdService(
            loggerFactory: r.Get<ITaggedLoggerFactory>()));
        // Needs IComputerUseService, which is registered on the next statement, along with the
        // prompt-to-action and file system services.
        register.RegisterSingleton<IUITaskService>(r => new UITaskService(r.Get<IComputerUseService>(), r.Get<IPromptToActionService>(), r.Get<IFileSystemService>(), r.Get<ITaggedLoggerFactory>()));
        // The connection client is passed as a delegate rather than an instance. The delegate
        // calls r.Get each time ComputerUseService invokes it, instead of once at construction.
        register.RegisterSingleton<IComputerUseService>(
            r => new ComputerUseService(
                r.Get<IActivityActionService>(),
                r.Get<IDriverService>(),
                r.Get<INodeScreenshotService>(),
                r.Get<IPlatformInfo>(),
                r.Get<IWin32Service>(),
                () => r.Get<IComputerUseConnectionClientService>(),
                r.Get<ITaggedLoggerFactory>()));

        // Registered with Register rather than RegisterSingleton. ComputerUseService reaches it
        // only through the delegate above.
        register.Register<IComputerUseConnectionClientService>(r => new ComputerUseConnectionClientService(r.Get<ITaggedLoggerFactory>()));
        register.RegisterSingleton<ISAPMonitoringService>(r => new SAPMonitoringService(r.Get<IRuntimeProjectSettingsService>(), r.Get<IFileSystemService>(), r.Get<ITaggedLoggerFactory>()));
        // Built from the static AutomationDriver.System and needs nothing from the resolver, hence
        // the discarded parameter.
        register.RegisterSingleton<ISAPIntegrationService>(_ => new SAPIntegrationService(AutomationDriver.System));
        // CreateNodeMonitor is called on UiFactory.Instance inside the lambda, so the monitor is
        // created when this factory runs, not during registration.
        register.RegisterSingleton<IEventMonitorFactory>(_ => new UIAutomationNext.Triggers.EventMonitorFactory(UiFactory.Instance.CreateNodeMonitor()));
        register.RegisterSingleton<IRuntimeTestingIntegrationService>(_ => new RuntimeTestingIntegrationService());
        register.RegisterSingleton<IConsumptionHeaderService>(r => new RuntimeConsumptionHeaderService(r.Get<IHttpClientFactory>()));
        register.RegisterSingleton<UiPath.Shared.Activities.Design.Contracts.IDispatcherService>(_ => new RuntimeDispatcherService());
        // Receives the dispatcher service registered on the line above, together with the Win32
        // service.
        register.RegisterSingleton<IApplicationWindowsService>(r => new Design.Services.ApplicationWindowsService(r.Get<IWin32Service>(),
            r.Get<UiPath.Shared.Activities.Design.Contracts.IDispatcherService>(), r.Get<ITaggedLoggerFactory>()));
        // Registered with Register. BrowserHtmlPopup, GenerateCloseMatchesStrategy and the
        // alternative target strategies in RegisterFaultAnalyzers each ask for it.
        register.Register<ISelectionSessionData>(r => new SelectionSessionData(r.Get<ISelectionService>(), r.Get<IFeaturesService>(), r.Get<ITaggedLoggerFactory>()));

        // Runtime Analyzer Services
        register.Register<IActivityRecoveryService>(r => new ActivityRecoveryService(
                faultAnalyzer: r.Get<IActivityFaultAnalyzer>(),
                recoveryRegistry: r.Get<IActivityFaultRecoveryRegistry>(),
                driverApplicationService: r.Get<IDriverApplicationService>(),
                driverAsyncService: r.Get<IDriverAsyncService>(),
                targetFindService: r.Get<ITargetFindService>(),
                activityRecoveredTargetEnhancer: r.Get<IActivityRecoveredTargetEnhancer>(),
                loggerFactory: r.Get<ITaggedLoggerFactory>()));

        // ActivityRecoveryService, registered just above, takes this enhancer. The enhancer itself
        // needs ISelectorVariableExtractor, which is registered on the next statement.
        register.Register<IActivityRecoveredTargetEnhancer>(r => new ActivityRecoveredTargetEnhancer(
            selectorService: r.Get<ISelectorService>(),
            driverAsyncService: r.Get<IDriverAsyncService>(),
            targetFindService: r.Get<ITargetFindService>(),
            loggerFactory: r.Get<ITaggedLoggerFactory>(),
            selectorVariableExtractor: r.Get<ISelectorVariableExtractor>()));

        register.Register<ISelectorVariableExtractor>(r => new SelectorVariableExtractor(r.Get<ISelectorService>()));

        // Sits between the activity monitor and the recovery service and takes fifteen
        // dependencies. Among them are IActivityRecoveryService, the run monitor, the analyzer
        // collection service and the A4R governance service.
        register.Register<IRuntimeActivityAnalyzer>(r => new RuntimeActivityAnalyzer(r.Get<IActivityRecoveryService>(),
            r.Get<IActivityRunMonitor>(), r.Get<IRuntimeAnalyzerCollectionService>(), r.Get<ITaggedLoggerFactory>(), r.Get<IRuntimeAnalyzerConfigService>(), r.Get<IDriverAsyncService>(),
            r.Get<IRuntimeUIAutomationClientService>(), r.Get<IDesignTimeTargetImagePersistenceService>(), r.Get<ITargetFindService>(), r.Get<IDriverApplicationService>(), r.Get<ISelectorService>(),
            r.Get<ITextMatchingService>(), r.Get<IArgumentStringViewService>(), r.Get<IA4RRuntimeGovernanceService>(), r.Get<IRuntimeLoggerFactory>()));
        // The responsive, strict selector, semantic and computer vision strategies use this
        // service, as does AncestryInfoTargetFinder.
        register.Register<ITargetFindAlternateService>(r => new TargetFindAlternateService(r.Get<IDriverAsyncService>(), r.Get<ISelectorService>(), r.Get<ITargetFindService>(),
            r.Get<ICVRuntimeService>(), r.Get<IImageService>(), r.Get<ITaggedLoggerFactory>(), r.Get<ITextMatchingService>(), r.Get<IFuzzyTextAugmenter>()));
        // The desktop popup analyzers and the three external-app analyzers in
        // RegisterFaultAnalyzers receive this helper.
        register.Register<IPopupDetectionUtils>(r => new PopupDetectionUtils(r.Get<IDriverAsyncService>(), r.Get<IPopupInformationService>(), r.Get<ISelectorService>(), r.Get<IDriverApplicationService>(), r.Get<ITaggedLoggerFactory>()));
        register.RegisterSingleton<IActivityRunMonitor>(r => new ActivityRunMonitor(r.Get<IDriverAsyncService>()));
        // Reads IActivityFaultAnalyzersRegistry, which exists only after RegisterFaultAnalyzers
        // below has registered it. Because the lookup happens inside this lambda, calling the
        // helper after this line is enough.
        register.RegisterSingleton<IActivityFaultAnalyzer>(r => new ActivityFaultAnalyzer(r.Get<IDriverApplicationService>(),
            r.Get<UiPath.Shared.Recorder.Services.Contracts.IUiDpiService>(), r.Get<IImageService>(), r.Get<IActivityFaultAnalyzersRegistry>(), r.Get<ITargetFindService>()));
        // Fault Analyzers
        RegisterFaultAnalyzers(register);
        // Supplies IActivityFaultRecoveryRegistry, which ActivityRecoveryService receives as its
        // recoveryRegistry argument.
        RegisterFaultHandlers(register);

        register.RegisterSingleton<IRuntimeAnalyzerConfigService>(r => new RuntimeAnalyzerConfigService(r.Get<IEnvironmentService>(), r.Get<IRuntimeProjectSettingsService>(), r.Get<IFileSystemService>(), r.Get<UiPath.Semantic.Activities.Services.Contracts.IServerConfigurationService>(), r.Get<IA4RRuntimeGovernanceService>(), r.Get<ITaggedLoggerFactory>()));
        // Ancestry persistence and design-time image persistence both wrap this argument-free
        // platform persistence service. The runtime analyzer uses the image one, and
        // AncestryInfoTargetFinder uses the ancestry one.
        register.Register<IPlatformPersistenceService>(r => new PlatformPersistenceService());
        register.Register<IAncestryPersistenceService>(r => new AncestryPersistenceService(r.Get<IPlatformPersistenceService>()));
        register.Register<IDesignTimeTargetImagePersistenceService>(r => new DesignTimeTargetImagePersistenceService(r.Get<IPlatformPersistenceService>()));
        register.Register<IAncestryInfoTargetFinder>(r => new AncestryInfoTargetFinder(r.Get<ISelectionService>(),r.Get<ITargetFindService>(),
            r.Get<ITargetFindAlternateService>(), r.Get<IAncestryPersistenceService>(), r.Get<ITaggedLoggerFactory>()));
        // Takes no dependencies. FuzzyTargetFinder is its consumer here.
        register.RegisterSingleton<IAnchor2Service>(_ => new Anchor2Service());
        // FindAlternativeFuzzyTargetStrategy and FindAlternativeTextAttributeTargetStrategy both
        // receive this finder.
        register.Register<IFuzzyTargetFinder>(r => new FuzzyTargetFinder(r.Get<IDriverService>(), r.Get<ISelectionService>(),
            r.Get<ITargetFindService>(), r.Get<ITaggedLoggerFactory>(), r.Get<IAnchor2Service>(), r.Get<IDriverAsyncService>(),
            r.Get<ITextMatchingService>(), r.Get<IFuzzyTextAugmenter>()));
        register.Register<IRuntimeAnalysisRobotLogGenerator>(r => new RuntimeAnalysisRobotLogGenerator(r.Get<IRuntimeAnalyzerConfigService>()));
        // Gathers both upload paths, the data collection service and the AIR upload service, plus
        // orchestrator notification, telemetry and the robot log generator registered on the line
        // before.
        register.Register<IRuntimeAnalyzerCollectionService>(r => new RuntimeAnalyzerCollectionService(r.Get<IFileSystemService>(),
            r.Get<IRuntimeAnalyzerConfigService>(), r.Get<IRuntimeDataCollectionService>(), r.Get<IOrchestratorNotificationService>(),
            r.Get<UiPath.UIAutomationCore.Services.Contracts.IUIATelemetryService>(),
            r.Get<IRuntimeAIRDataCollectionUploadService>(), r.Get<ITaggedLoggerFactory>(), r.Get<IRuntimeLoggerFactory>(),
            r.Get<IRuntimeAnalysisRobotLogGenerator>()));
        // Closes a loop back to CaptureElementsService at the top of Register.
        // PopupDetectionUtils, the external topmost and system UWP analyzers, and both browser
        // popup analyzers depend on this service.
        register.Register<IPopupInformationService>(r => new PopupInformationService(r.Get<INodeScreenshotService>(), r.Get<ICaptureElementsService>(), r.Get<IDriverService>(), r.Get<IDriverAsyncService>()));
    }

    /// <summary>
    /// Builds the registry that ActivityRecoveryService gets as recoveryRegistry. Recoveries are
    /// added in the order written, matching the numbered comments, with the topmost-window handler
    /// placed between steps 1 and 2.
    /// </summary>
    static void RegisterFaultHandlers(IServiceRegister register)
    {
        // Each recovery is handed to the registry as a delegate that captures serviceResolver. Its
        // dependencies are therefore resolved only when the registry invokes that delegate, not
        // when this singleton is built.
        register.RegisterSingleton<IActivityFaultRecoveryRegistry>(serviceResolver =>
        {
            // Starts empty and gets five recovery factories before it is returned.
            var registry = new ActivityFaultRecoveryRegistry();

            // 1. App behind other windows
            registry.Register(() => new AppBehindOtherRecovery(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                serviceResolver.Get<IDriverApplicationService>(),
                serviceResolver.Get<ITaggedLoggerFactory>()));

            // Above all - still happens for some popups
            registry.Register(() => new HandleTopMostWindowsRecovery(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                serviceResolver.Get<IDriverService>(),
                serviceResolver.Get<IDriverApplicationService>(),
                serviceResolver.Get<ITaggedLoggerFactory>()));

            // 2. System UWP Apps
            registry.Register(() => new SystemUWPAppsRecovery(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                serviceResolver.Get<IDriverService>(),
                serviceResolver.Get<IActivityActionService>(),
                serviceResolver.Get<IWin32Service>(),
                serviceResolver.Get<ITaggedLoggerFactory>()));

            // 3. Wait for pageload recovery
            registry.Register(() => new BrowserWaitForPageLoadRecovery(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                serviceResolver.Get<ITaggedLoggerFactory>()));

            // 4. Close popup recovery
            registry.Register(() => new ClosePopupRecovery(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                serviceResolver.Get<IRuntimePopupHandlerService>(),
                serviceResolver.Get<ITaggedLoggerFactory>()));

            // The returned registry holds only the factories; no recovery object exists yet at
            // this point.
            return registry;
        });
    }

    /// <summary>
    /// Registers six groups, numbered in the comments. Four are ActivityFaultAnalyzerCollection
    /// groups filled by collection initializers, and two are single strategies passed with a logger
    /// factory through a second Register overload.
    /// </summary>
    private static void RegisterFaultAnalyzers(IServiceRegister register)
    {
        // Like the recovery registry, every group is registered as a delegate over the captured
        // serviceResolver, so the analyzers and their services are built when the registry invokes
        // the delegate.
        register.RegisterSingleton<IActivityFaultAnalyzersRegistry>(serviceResolver =>
        {
            // Collection members are added by the initializer in the order written. Groups 1 and 4
            // use the constructor without flags. Groups 2 and 6 combine ExecuteAll by bitwise OR
            // with SkipWhenAppIsMinimized and SkipWhenPopupDetected respectively.
            var registry = new ActivityFaultAnalyzersRegistry();

            // 1. Desktop popups
            registry.Register(() => new ActivityFaultAnalyzerCollection(serviceResolver.Get<ITaggedLoggerFactory>())
            {
                new DesktopAppModalPopup(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<IDriverService>(),
                    serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<IWin32Service>(),
                    serviceResolver.Get<IPopupDetectionUtils>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),
                new InternalPopupWindowCoversApp(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<IDriverService>(),
                    serviceResolver.Get<IPopupDetectionUtils>(),
                    serviceResolver.Get<ITaggedLoggerFactory>(),
                    serviceResolver.Get<IWin32Service>())
            });

            // 2. App minimized
            registry.Register(() => new ActivityFaultAnalyzerCollection(serviceResolver.Get<ITaggedLoggerFactory>(),
                ActivityFaultAnalyzerCollectionFlags.ExecuteAll |
                ActivityFaultAnalyzerCollectionFlags.SkipWhenAppIsMinimized)
            {
                new ApplicationIsMinimized(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new ExternalNormalAppCoversTarget(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<IDriverService>(),
                    serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<IDriverApplicationService>(),
                    serviceResolver.Get<IPopupDetectionUtils>(),
                    serviceResolver.Get<ITaggedLoggerFactory>(),
                    serviceResolver.Get<IWin32Service>()),

                new ExternalTopMostAppCoversTarget(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<IDriverService>(),
                    serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<IDriverApplicationService>(),
                    serviceResolver.Get<IPopupDetectionUtils>(),
                    serviceResolver.Get<IPopupInformationService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>(),
                    serviceResolver.Get<IWin32Service>()),

                new ExternalSystemUWPAppCoversTarget(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<IDriverService>(),
                    serviceResolver.Get<IPopupInformationService>(),
                    serviceResolver.Get<IWindowsRegistryService>(),
                    serviceResolver.Get<IPopupDetectionUtils>(),
                    serviceResolver.Get<ITaggedLoggerFactory>(),
                    serviceResolver.Get<IWin32Service>(),
                    serviceResolver.Get<IDriverAsyncService>())
            });

            // 3. Sap fault analyzer
            registry.Register(serviceResolver.Get<ITaggedLoggerFactory>(),
                () => new SapGuiScriptingConfiguration(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()));

            //4. Browsers
            registry.Register(() => new ActivityFaultAnalyzerCollection(serviceResolver.Get<ITaggedLoggerFactory>())
            {
                new BrowserNativePopup(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<IDriverApplicationService>(),
                    serviceResolver.Get<IPopupInformationService>(),
                    serviceResolver.Get<IDriverBrowserService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new BrowserHtmlPopup(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<IPopupInformationService>(),
                    serviceResolver.Get<ITopLayerExtractorService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new GenerateCloseMatchesStrategy(serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITargetFindService>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ITaggedLoggerFactory>())
            });

            // 5. Wait for page load
            registry.Register(serviceResolver.Get<ITaggedLoggerFactory>(),
                () => new BrowserWaitForPageLoadStrategy(serviceResolver.Get<IDriverService>(), serviceResolver.Get<IDriverAsyncService>(),
                            serviceResolver.Get<IRuntimeAnalyzerConfigService>(), serviceResolver.Get<ITaggedLoggerFactory>()));

            // 6. Find alternative targets
            registry.Register(() => new ActivityFaultAnalyzerCollection(serviceResolver.Get<ITaggedLoggerFactory>(),
                ActivityFaultAnalyzerCollectionFlags.ExecuteAll |
                ActivityFaultAnalyzerCollectionFlags.SkipWhenPopupDetected)
            {
                new FindAlternativeDisappearedTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new FindAlternativeOriginalTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<ITargetFindService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new FindAlternativeResponsiveOrGeometricTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<ITargetFindAlternateService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                    new FindAlternativeStrictSelectorTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<ITargetFindAlternateService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new FindAlternativeSemanticTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<ITargetFindAlternateService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new FindAlternativeAncestryTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<IAncestryInfoTargetFinder>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>(),
                    serviceResolver.Get<ISelectionSessionData>()),

                new FindAlternativeFuzzyTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<IFuzzyTargetFinder>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>(),
                    serviceResolver.Get<ISelectionSessionData>()),

                new FindAlternativeTextAttributeTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<IFuzzyTargetFinder>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new FindAlternativeMultipleNodesMatchTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>()),

                new FindAlternativeComputerVisionTargetStrategy(serviceResolver.Get<IDriverAsyncService>(),
                    serviceResolver.Get<ISelectionSessionData>(),
                    serviceResolver.Get<ISelectorService>(),
                    serviceResolver.Get<ITargetFindAlternateService>(),
                    serviceResolver.Get<IRuntimeAnalyzerConfigService>(),
                    serviceResolver.Get<ITaggedLoggerFactory>())
            });

            // The filled registry is what ActivityFaultAnalyzer receives as
            // IActivityFaultAnalyzersRegistry.
            return registry;
        });
    }
}
