/*
 * Wires the semantic activities' services into an IServiceRegister. Register adds one
 * RegisterSingleton factory per service key, then calls two private helpers that add the
 * field-level and table execution strategies. Each factory builds its class from other keys
 * fetched with r.Get, so the registrations form a dependency graph rather than a sequence. For
 * example, ISemanticService needs IHttpClientFactory, which is registered several statements
 * later, so the order only works if a factory runs when its key is first requested. Keys such as
 * IDriverService and ITaggedLoggerFactory are requested but registered by none of these methods,
 * so the registry must already hold them.
 */
using UiPath.Robot.Activities.Api;
using UiPath.Semantic.Activities.Calendar;
using UiPath.Semantic.Activities.Contracts;
using UiPath.Semantic.Activities.Contracts.Services;
using UiPath.Semantic.Activities.Contracts.Wingman;
using UiPath.Semantic.Activities.Execution.Calendar;
using UiPath.Semantic.Activities.Execution.Calendar.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor;
using UiPath.Semantic.Activities.Execution.Services;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Execution.Strategies;
using UiPath.Semantic.Activities.Execution.Strategies.Table;
using UiPath.Semantic.Activities.Frameworks.SAP.Execution;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Patterns.Contracts;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.GoogleSheets;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Services.NoImpl;
using UiPath.Semantic.Activities.Shared.Patterns;
using UiPath.Semantic.Activities.Shared.Patterns.Actions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.Semantic.Activities.Services.Helpers;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using IClipboardService = UiPath.Semantic.Activities.Services.Contracts.IClipboardService;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Configuration;

/// <summary>
/// Holds no fields or state. Calling Register twice on the same register repeats every
/// RegisterSingleton call, and what a repeated key then does is up to the IServiceRegister.
/// </summary>
internal static class ServiceRegistry
{
    /// <summary>
    /// Fills the given register and returns nothing. Near the end it calls
    /// RegisterExecutionStrategies and RegisterTableExecutionStrategies, so a caller needs only
    /// this method to get every registration in the class.
    /// </summary>
    public static void Register(IServiceRegister register)
    {
        // CaptureElementsService takes ISemanticRuntimeService, whose own factory further down
        // needs IDOMExtractorService, IScreenshotService and more. Resolving this key therefore
        // builds a large part of the graph on first use.
        register.RegisterSingleton<ICaptureElementsService>(r => new CaptureElementsService(
            r.Get<ISemanticRuntimeService>(),
            r.Get<IDriverService>(),
            r.Get<ISelectionService>(),
            r.Get<IFeaturesService>(),
            r.Get<INodeScreenshotService>(),
            r.Get<ICVRuntimeService>(),
            r.Get<IUiRoleService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IProjectSettingsTargetingMethodsService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IDriverBrowserService>()));

        // Reuses the existing static OSCultureInfo.Instance instead of constructing one.
        // DOMDateTimeService gets its culture from this object.
        register.RegisterSingleton<IOSCultureInfo>(_ => OSCultureInfo.Instance);
        register.RegisterSingleton<IExternalPackagesService>(_ => new ExternalPackagesService());
        // The extension installer key is bound to the NoImpl class. BrowserDebuggerScopeFactory
        // and SchemaValidationService both request this key, so changing the binding here changes
        // both.
        register.RegisterSingleton<IDriverExtensionInstallerService>(_ => new DriverExtensionInstallerServiceNoImpl());

        // SemanticActivityActionService, DOMExtractorService, ComputerVisionService,
        // SemanticRuntimeService and ExecutionService all request this scope factory, so they all
        // use the same registration.
        register.RegisterSingleton<IBrowserDebuggerScopeFactory>(r => new BrowserDebuggerScopeFactory(
            r.Get<IDriverAsyncBrowserService>(),
            r.Get<IDriverService>(),
            r.Get<IDriverExtensionInstallerService>()));

        // ExternalSchemaLoader needs only the file system and telemetry. ISemanticTelemetryService
        // is itself built on IHttpClientFactory, so loading schemas still resolves the HTTP client
        // chain.
        register.RegisterSingleton<IExternalSchemaLoader>(r => new ExternalSchemaLoader(r.Get<IFileSystemService>(), r.Get<ISemanticTelemetryService>()));

        // Takes thirteen services spanning GPT, schema extraction, matching, DOM extraction,
        // driver execution and consumption tracking. PromptToActionService later receives this
        // object as ISemanticActivityActionService.
        register.RegisterSingleton<ISemanticActivityActionService>(r => new SemanticActivityActionService(
            r.Get<IGPTService>(),
            r.Get<IObjectSchemaExtractorService>(),
            r.Get<ISchemaMatchingService>(),
            r.Get<IExecuteSchemaWithDriverService>(),
            r.Get<IDOMExtractorService>(),
            r.Get<IBrowserDebuggerScopeFactory>(),
            r.Get<IDriverService>(),
            r.Get<IDomainParserService>(),
            r.Get<IScreenshotService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<ISchemaDetectionService>(),
            r.Get<ISemanticActivityConsumptionService>(),
            r.Get<IOperationContextService>()
        ));

        // The locator takes identity, configuration, platform and registry services but not
        // IHttpClientFactory. HttpClientFactory takes the locator, so within these registrations
        // the dependency runs one way and resolution does not loop.
        register.RegisterSingleton<ISemanticServerLocatorService>(r => new SemanticServerLocatorService(
            r.Get<IAccessProviderService>(),
            r.Get<IConfigService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IPlatformInfo>(),
            r.Get<IUserIdentityProvider>(),
            r.Get<IWindowsRegistryService>()));

        // Traced first request: ISemanticService needs IHttpClientFactory. That needs
        // IUserIdentityProvider (RuntimeUserIdentityProvider over
        // IActivitiesAccessProviderService), ISemanticServerLocatorService (which again needs
        // IUserIdentityProvider plus the IConfigService instance) and IOperationContextService.
        // IStringifyService is the StringifyService registered near the end.
        register.RegisterSingleton<ISemanticService>(r => new SemanticService(
            r.Get<IAccessProviderService>(),
            r.Get<IHttpClientFactory>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<UiPath.UIAutomationNext.Activities.Services.Contracts.IStringifyService>()));

        // Most network-facing services here take this factory, including telemetry, consumption,
        // value transformation, schema matching, document understanding and GPT. The identity
        // provider and server locator it receives are part of building each of them.
        register.RegisterSingleton<IHttpClientFactory>(r => new HttpClientFactory(
            r.Get<IUserIdentityProvider>(),
            r.Get<ISemanticServerLocatorService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IOperationContextService>()));

        // DataTableService, ExecuteSchemaService, MatchingService, SchemaMatchingService and
        // SchemaMatchingRowsService all request this one value transformation registration.
        register.RegisterSingleton<IValueTransformationService>(r => new ValueTransformationService(r.Get<IHttpClientFactory>(), r.Get<ISemanticTelemetryService>()));

        // Consumption is layered: this service wraps IOperationConsumptionService, which in turn
        // uses IHttpClientFactory. SemanticActivityActionService is the consumer of this layer.
        register.RegisterSingleton<ISemanticActivityConsumptionService>(r => new SemanticActivityConsumptionService(
            r.Get<IOperationConsumptionService>(),
            r.Get<IOperationContextService>(),
            r.Get<ITaggedLoggerFactory>()));

        // OperationConsumptionService also takes IAccessProviderService, so it depends on the same
        // access provider as the server locator and SemanticService.
        register.RegisterSingleton<IOperationConsumptionService>(r => new OperationConsumptionService(
            r.Get<IHttpClientFactory>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<IAccessProviderService>()));

        register.RegisterSingleton<IUserConsumptionService>(r => new UserConsumptionService(
            r.Get<IHttpClientFactory>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<ITaggedLoggerFactory>()));

        // AccountConfigurationService combines HTTP access with IUserSettingsProvider, which is
        // built on whatever IPersistenceService binding is made further down.
        register.RegisterSingleton<IAccountConfigurationService>(r => new AccountConfigurationService(
            r.Get<IHttpClientFactory>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<IUserIdentityProvider>(),
            r.Get<IUserSettingsProvider>()));

        // IndicateElementDataService and SchemaHistoryProvider both request this icon provider.
        register.RegisterSingleton<IApplicationIconProvider>(r => new ApplicationIconProvider(r.Get<IDriverService>(), r.Get<IDriverApplicationService>()));

        // CaptureElementsService, DOM extraction, the execution services and most strategies
        // request this JS runner, so they all get its driver, cached JS executor and embedded
        // resources through this one registration.
        register.RegisterSingleton<ISemaJsRunnerService>(r =>
            new SemaJsRunnerService(r.Get<IDriverAsyncService>(), r.Get<IDriverCachedJsExecutorService>(), r.Get<IEmbeddedResourceService>()));

        register.RegisterSingleton<IDOMRelationsService>(r => new DOMRelationsService(r.Get<IHttpClientFactory>(), r.Get<ISemanticTelemetryService>()));

        register.RegisterSingleton<IApplicationFilterService>(r => new ApplicationFilterService(r.Get<IDriverService>(), r.Get<IProcessService>()));

        // UrlFilterService depends only on IGoogleSheetsService, so URL filtering pulls in the
        // Google Sheets chain, including its API factory and DataTableService.
        register.RegisterSingleton<IUrlFilterService>(r => new UrlFilterService(r.Get<IGoogleSheetsService>()));

        // Gathers fourteen services spanning driver, screenshots, Office documents, Google Sheets,
        // PDF, the file system and application and URL filtering. CopyPasteService is its consumer
        // here.
        register.RegisterSingleton<IIndicateElementDataService>(r => new IndicateElementDataService(
            r.Get<IDriverAsyncService>(),
            r.Get<IApplicationFilterService>(),
            r.Get<IScreenshotService>(),
            r.Get<IGoogleSheetsService>(),
            r.Get<IExcelService>(),
            r.Get<IWordService>(),
            r.Get<IPowerPointService>(),
            r.Get<IUrlFilterService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IFileSystemService>(),
            r.Get<IPdfViewerService>(),
            r.Get<IApplicationIconProvider>(),
            r.Get<IConfigService>(),
            r.Get<IPdfService>()));

        // Receives extractors for DOM, document understanding, computer vision, Textract, GPT,
        // PDF, question answering, Excel, Word, PowerPoint, universal and history sources, plus
        // validation, persistence and configuration. SemanticActivityActionService,
        // DocumentIdentifierProvider and CopyPasteService request it.
        register.RegisterSingleton<ISchemaDetectionService>(r => new SchemaDetectionService(
            r.Get<IDOMExtractorService>(),
            r.Get<IDocumentUnderstandingService>(),
            r.Get<ICVExtractorService>(),
            r.Get<IAmazonTextractService>(),
            r.Get<IGPTService>(),
            r.Get<IPdfExtractorService>(),
            r.Get<IQuestionAnswerService>(),
            r.Get<IDocumentUnderstandingProjectService>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<IProcessService>(),
            r.Get<IPersistenceService>(),
            r.Get<ISchemaValidationService>(),
            r.Get<IConfigService>(),
            r.Get<IGoogleSheetsService>(),
            r.Get<IExcelExtractorService>(),
            r.Get<IWordExtractorService>(),
            r.Get<IPowerPointExtractorService>(),
            r.Get<IUniversalExtractorService>(),
            r.Get<IHistoryExtractorService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IIndicatedDataService>()));

        // Validation takes configuration and the extension installer key, which is bound above to
        // DriverExtensionInstallerServiceNoImpl.
        register.RegisterSingleton<ISchemaValidationService>(r => new SchemaValidationService(r.Get<IDriverExtensionInstallerService>(), r.Get<IConfigService>()));

        // WindowAttachService is built from the driver, Win32 and DPI services.
        // ActiveWindowDataService below is the factory that requests it.
        register.RegisterSingleton<IWindowAttachService>(r => new WindowAttachService(r.Get<IDriverService>(), r.Get<IWin32Service>(), r.Get<IUiDpiService>()));

        // Mixes Win32, JS runner, Excel and Google Sheets access with the application filter and
        // window attach services registered above.
        register.RegisterSingleton<IActiveWindowDataService>(r => new ActiveWindowDataService(
            r.Get<IDriverService>(),
            r.Get<IApplicationFilterService>(),
            r.Get<IWin32Service>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IUiRoleService>(),
            r.Get<IExcelService>(),
            r.Get<IWindowAttachService>(),
            r.Get<IGoogleSheetsService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IServerConfigurationService>()));

        // The scope factory is registered before the clipboard wrapper and service it depends on.
        // The chain is IClipboardScopeFactory, then IClipboardService, then IClipboardWrapper plus
        // ISynchronizationContextService. ExecuteSchemaService consumes the scope factory.
        register.RegisterSingleton<IClipboardScopeFactory>(r => new ClipboardScopeFactory(r.Get<IClipboardService>()));
        register.RegisterSingleton<IClipboardWrapper>(_ => new ClipboardWrapper());
        // IClipboardService here is the Semantic services contract that the using alias at the top
        // selects.
        register.RegisterSingleton<IClipboardService>(r => new ClipboardService(r.Get<ISynchronizationContextService>(), r.Get<ITaggedLoggerFactory>(), r.Get<IClipboardWrapper>()));

        // FuzzyTextAugmenter depends only on ISelectorService and logging.
        register.RegisterSingleton<IFuzzyTextAugmenter>(r => new FuzzyTextAugmenter(r.Get<ISelectorService>(), r.Get<ITaggedLoggerFactory>()));

        // Many factories request IndicatedDataService: GPT, question answering, universal
        // extraction, Textract, AI Fabric, the digitize request builder, schema detection, schema
        // execution and the classifier. Its own dependencies, such as screenshots, computer vision
        // and Office 365, do not request it back within these registrations.
        register.RegisterSingleton<IIndicatedDataService>(r => new IndicatedDataService(
            r.Get<IPdfService>(),
            r.Get<IImageService>(),
            r.Get<IComputerVisionService>(),
            r.Get<IFileSystemService>(),
            r.Get<IScreenshotService>(),
            r.Get<IConfigService>(),
            r.Get<IDriverService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IOffice365Service>(),
            r.Get<ISemanticTelemetryService>()));

        // Both DocumentUnderstandingDigitizeCustomExtractorService and
        // DocumentUnderstandingService request this parser and the request builder on the next
        // line, so changing either binding affects both paths.
        register.RegisterSingleton<IDocumentUnderstandingDigitizeResponseParser>(_ => new DocumentUnderstandingDigitizeResponseParser());
        // The request builder needs IIndicatedDataService and the operation context, so digitize
        // requests depend on the indicated data chain.
        register.RegisterSingleton<IDocumentUnderstandingDigitizeRequestBuilder>(r => new DocumentUnderstandingDigitizeRequestBuilder(r.Get<IIndicatedDataService>(), r.Get<IOperationContextService>()));
        register.RegisterSingleton<IDocumentUnderstandingProjectService>(_ => new DocumentUnderstandingProjectService());
        // The discovery key is bound to DocumentUnderstandingDigitizeDiscoveryService, built from
        // HTTP access, user identity and operation context.
        register.RegisterSingleton<IDocumentUnderstandingDiscoveryService>(r => new DocumentUnderstandingDigitizeDiscoveryService(
            r.Get<IHttpClientFactory>(),
            r.Get<IUserIdentityProvider>(),
            r.Get<IOperationContextService>()));

        register.RegisterSingleton<IDocumentUnderstandingAiFabricCustomExtractorService>(r => new DocumentUnderstandingAiFabricCustomExtractorService(r.Get<IHttpClientFactory>(), r.Get<IIndicatedDataService>()));

        // The digitize custom extractor reuses the request builder and response parser registered
        // above rather than taking its own.
        register.RegisterSingleton<IDocumentUnderstandingDigitizeCustomExtractorService>(r => new DocumentUnderstandingDigitizeCustomExtractorService(
            r.Get<IHttpClientFactory>(),
            r.Get<IUserIdentityProvider>(),
            r.Get<IDocumentUnderstandingDigitizeRequestBuilder>(),
            r.Get<IDocumentUnderstandingDigitizeResponseParser>()));

        // Takes both custom extractors, the request builder, the parser and the project service,
        // along with HTTP and user settings. SchemaDetectionService is its consumer.
        register.RegisterSingleton<IDocumentUnderstandingService>(r => new DocumentUnderstandingService(
            r.Get<IHttpClientFactory>(),
            r.Get<IUserSettingsProvider>(),
            r.Get<IDocumentUnderstandingDigitizeCustomExtractorService>(),
            r.Get<IDocumentUnderstandingAiFabricCustomExtractorService>(),
            r.Get<IDocumentUnderstandingDigitizeRequestBuilder>(),
            r.Get<IDocumentUnderstandingDigitizeResponseParser>(),
            r.Get<IDocumentUnderstandingProjectService>()));

        // Question answering and universal extraction each need only HTTP and
        // IIndicatedDataService. Universal extraction is also requested by the history and object
        // schema extractors.
        register.RegisterSingleton<IQuestionAnswerService>(r => new QuestionAnswerService(r.Get<IHttpClientFactory>(), r.Get<IIndicatedDataService>()));
        register.RegisterSingleton<IUniversalExtractorService>(r => new UniversalExtractorService(r.Get<IHttpClientFactory>(), r.Get<IIndicatedDataService>()));
        // DocumentIdentifierProvider sits on top of SchemaDetectionService, so resolving it builds
        // the full detection graph.
        register.RegisterSingleton<IDocumentIdentifierProvider>(r => new DocumentIdentifierProvider(r.Get<ISchemaDetectionService>()));
        // History extraction reads the schemas kept by the history provider.
        register.RegisterSingleton<ISchemaHistoryProvider>(r => new SchemaHistoryProvider(r.Get<IPersistenceService>(), r.Get<IApplicationIconProvider>(), r.Get<ITaggedLoggerFactory>(), r.Get<IFileSystemService>(), r.Get<ISemanticTelemetryService>()));
        // HistoryExtractorService pairs the history provider with IUniversalExtractorService.
        // SchemaDetectionService receives it as one of its extractors.
        register.RegisterSingleton<IHistoryExtractorService>(r => new HistoryExtractorService(r.Get<ISchemaHistoryProvider>(), r.Get<IUniversalExtractorService>()));
        // The Textract service uses HTTP, indicated data and logging. SchemaDetectionService is
        // its consumer.
        register.RegisterSingleton<IAmazonTextractService>(r => new AmazonTextractService(r.Get<IHttpClientFactory>(), r.Get<IIndicatedDataService>(), r.Get<ITaggedLoggerFactory>()));

        // PdfViewerService receives whichever IPdfService the conditional factory further down
        // produces. It also takes the highlight and server configuration services.
        register.RegisterSingleton<IPdfViewerService>(r => new PdfViewerService(
            r.Get<IDriverService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IPdfService>(),
            r.Get<IFileSystemService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IServerConfigurationService>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<IConfigService>(),
            r.Get<IUiHighlightService>()));

        // GPTService depends on configuration, indicated data and HTTP.
        // SemanticActivityActionService and SchemaDetectionService request it.
        register.RegisterSingleton<IGPTService>(r => new GPTService(r.Get<IConfigService>(), r.Get<IIndicatedDataService>(), r.Get<IHttpClientFactory>()));
        register.RegisterSingleton<IObjectSchemaExtractorService>(r => new ObjectSchemaExtractorService(r.Get<IUniversalExtractorService>(), r.Get<ITaggedLoggerFactory>()));
        // Office365Service is requested by IndicatedDataService. It uses the activity action,
        // process and server configuration services.
        register.RegisterSingleton<IOffice365Service>(r => new Office365Service(
            r.Get<IServerConfigurationService>(),
            r.Get<IDriverService>(),
            r.Get<IProcessService>(),
            r.Get<IActivityActionService>(),
            r.Get<IConfigService>(),
            r.Get<ISemanticTelemetryService>()));

        // ExecuteSchemaService and GoogleSheetsService both request DataTableService. It needs
        // value transformation and text item matching.
        register.RegisterSingleton<IDataTableService>(r => new DataTableService(r.Get<IValueTransformationService>(), r.Get<ITextItemMatchingService>()));
        // ExecuteSchemaService covers driver, schema-with-driver, Office, PDF and Google Sheets
        // execution. It also takes the clipboard scope factory, data tables and value
        // transformation.
        register.RegisterSingleton<IExecuteSchemaService>(r => new ExecuteSchemaService(
            r.Get<IDriverService>(),
            r.Get<IExecuteSchemaWithDriverService>(),
            r.Get<IExcelService>(),
            r.Get<IWordService>(),
            r.Get<IPowerPointService>(),
            r.Get<IPdfService>(),
            r.Get<IGoogleSheetsService>(),
            r.Get<IActivityActionService>(),
            r.Get<IClipboardScopeFactory>(),
            r.Get<IDataTableService>(),
            r.Get<IValueTransformationService>()));

        // MatchingService requests IExceptionService, which is registered on the line after this
        // statement.
        register.RegisterSingleton<IMatchingService>(r => new MatchingService(
            r.Get<ISchemaMatchingService>(),
            r.Get<IExceptionService>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<IValueTransformationService>(),
            r.Get<IConfigService>()));
        // Takes IWindowService by its full Design contracts name, which picks that interface among
        // the same-named ones the imported namespaces may offer.
        register.RegisterSingleton<IExceptionService>(r => new ExceptionService(r.Get<ITaggedLoggerFactory>(), r.Get<UiPath.UIAutomationNext.Activities.Design.Services.Contracts.IWindowService>()));

        // Each of these three Office extractors wraps exactly one Office service: Excel, Word or
        // PowerPoint.
        register.RegisterSingleton<IExcelExtractorService>(r => new ExcelExtractorService(r.Get<IExcelService>()));
        register.RegisterSingleton<IWordExtractorService>(r => new WordExtractorService(r.Get<IWordService>()));
        register.RegisterSingleton<IPowerPointExtractorService>(r => new PowerPointExtractorService(r.Get<IPowerPointService>()));

        // SchemaDetectionService and VisionSelectItemStrategy request this computer vision
        // extractor.
        register.RegisterSingleton<ICVExtractorService>(r => new CVExtractorService(
            r.Get<IComputerVisionService>(),
            r.Get<IDriverService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IConfigService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>()));

        // TopLayerExtractorService is one of DOMExtractorService's arguments.
        register.RegisterSingleton<ITopLayerExtractorService>(r => new TopLayerExtractorService(
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IDriverService>()));

        // DOMDataExtractionProvider receives the resolver r itself, so this factory does not fix
        // what the provider can look up. DOMTableExtractionService is its consumer.
        register.RegisterSingleton<IDOMDataExtractionProvider>(r => new DOMDataExtractionProvider(r));
        register.RegisterSingleton<IDOMGroupAutoAnchor>(_ => new DOMGroupAutoAnchor());
        // DOMExtractorRadioService and DOMDateGroupService further down both request
        // IDOMGroupAutoAnchor, so they share this registration.
        register.RegisterSingleton<IDOMExtractorRadioService>(r => new DOMExtractorRadioService(r.Get<IDOMGroupAutoAnchor>()));
        // The global:: prefix resolves UiPath.Shared.Anchor2 from the root namespace, so the name
        // cannot bind to a nested UiPath namespace inside the current one.
        register.RegisterSingleton<IDOMAnchor2Service>(r => new DOMAnchor2Service(r.Get<global::UiPath.Shared.Anchor2.IAnchor2Service>()));
        register.RegisterSingleton<IDOMGeometricAutoAnchor>(r => new DOMGeometricAutoAnchor(r.Get<ITaggedLoggerFactory>()));
        register.RegisterSingleton<IDOMExtractorValueService>(_ => new DOMExtractorValueService());
        // Dates follow the culture from IOSCultureInfo, which is the static instance.
        // DOMExtractorService and DOMDateGroupService request this service.
        register.RegisterSingleton<IDOMDateTimeService>(r => new DOMDateTimeService(r.Get<IOSCultureInfo>()));
        register.RegisterSingleton<IDOMClickPointInfoService>(r => new DOMClickPointInfoService(r.Get<ITaggedLoggerFactory>()));
        // DOMAutoRecoveryService depends on IDOMExtractorService, and
        // ExecuteSchemaWithDriverService takes both of them.
        register.RegisterSingleton<IDOMAutoRecoveryService>(r => new DOMAutoRecoveryService(r.Get<IDOMExtractorService>(), r.Get<ITaggedLoggerFactory>()));
        // Table extraction works through IDOMDataExtractionProvider, the provider that holds r.
        register.RegisterSingleton<IDOMTableExtractionService>(r => new DOMTableExtractionService(
            r.Get<IDOMDataExtractionProvider>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<ITaggedLoggerFactory>()));

        register.RegisterSingleton<IDOMDateGroupService>(r => new DOMDateGroupService(r.Get<IDOMGroupAutoAnchor>(), r.Get<IDOMDateTimeService>()));

        register.RegisterSingleton<IDOMExtractorFrameworkService>(r => new DOMExtractorFrameworkService(
            r.Get<IDriverService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>()));

        // Takes twenty-five services: every DOM helper above, plus the pattern and rules services
        // registered at the end. Calendar widget extraction, live value reading, the runtime,
        // ExtractorService and the table strategies all request it.
        register.RegisterSingleton<IDOMExtractorService>(r => new DOMExtractorService(
            r.Get<IDriverService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IPersistenceService>(),
            r.Get<IPdfExtractorService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IDOMRelationsService>(),
            r.Get<IComputerVisionService>(),
            r.Get<IDOMExtractorRadioService>(),
            r.Get<IDOMExtractorValueService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<IDOMDateGroupService>(),
            r.Get<IDOMGeometricAutoAnchor>(),
            r.Get<IDOMDateTimeService>(),
            r.Get<IDOMExtractorFrameworkService>(),
            r.Get<IDOMTableExtractionService>(),
            r.Get<IDOMClickPointInfoService>(),
            r.Get<IBrowserDebuggerScopeFactory>(),
            r.Get<IApplicationConfigProvider>(),
            r.Get<IImageDrawingService>(),
            r.Get<IPatternService>(),
            r.Get<IRulesManager>(),
            r.Get<IDOMAnchor2Service>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<ITopLayerExtractorService>()));

        // The calendar widget extractor is built on IDOMExtractorService.
        // IExecutionCalendarWidgetService, registered in the strategy helper, requests it.
        register.RegisterSingleton<ICalendarWidgetExtractor>(r => new CalendarWidgetExtractor(r.Get<IDOMExtractorService>(), r.Get<ITaggedLoggerFactory>()));
        // Registered after DOMExtractorService, even though DOMExtractorService requests it.
        register.RegisterSingleton<IApplicationConfigProvider>(r => new ApplicationConfigProvider(r.Get<IDomainParserService>(), r.Get<IConfigService>()));
        // IServerSchemaMatchingClient is bound to LLMServerSchemaMatchingClient, which
        // SchemaMatchingService on the next line receives.
        register.RegisterSingleton<IServerSchemaMatchingClient>(r => new LLMServerSchemaMatchingClient(r.Get<IHttpClientFactory>(), r.Get<IPersistenceService>()));
        register.RegisterSingleton<ISchemaMatchingService>(r => new SchemaMatchingService(r.Get<IPersistenceService>(), r.Get<IValueTransformationService>(), r.Get<ITaggedLoggerFactory>(), r.Get<IServerSchemaMatchingClient>()));
        register.RegisterSingleton<IValueMatchingService>(r => new ValueMatchingService(r.Get<IHttpClientFactory>(), r.Get<IPersistenceService>(), r.Get<ITaggedLoggerFactory>()));
        // TextItemMatchingService wraps IValueMatchingService. DataTableService, PdfService,
        // ExecutionActionService and several select-item strategies request it.
        register.RegisterSingleton<ITextItemMatchingService>(r => new TextItemMatchingService(r.Get<IValueMatchingService>(), r.Get<ITaggedLoggerFactory>()));
        // SchemaMatchingRowsService needs only value transformation.
        // ExecuteSchemaWithDriverService is its consumer.
        register.RegisterSingleton<ISchemaMatchingRowsService>(r => new SchemaMatchingRowsService(r.Get<IValueTransformationService>()));

        // Gets the resolver r in addition to eighteen typed services, so it can reach
        // registrations that are not in its argument list. No factory here asks for the concrete
        // strategy types by name, so holders of r such as this service, TableExecutor and
        // SAPTableExecutionStrategyFactory are positioned to fetch them.
        register.RegisterSingleton<IExecuteSchemaWithDriverService>(r => new ExecuteSchemaWithDriverService(
            r,
            r.Get<IFormFieldExecutor>(),
            r.Get<ITableExecutor>(),
            r.Get<IDriverService>(),
            r.Get<IActivityActionService>(),
            r.Get<IDOMAutoRecoveryService>(),
            r.Get<IConfigService>(),
            r.Get<IPersistenceService>(),
            r.Get<IApplicationIdentifierProvider>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IExecutionTriggersScopeFactory>(),
            r.Get<IDOMExtractLiveValueService>(),
            r.Get<IExecutionDataCollectionService>(),
            r.Get<IDOMExtractorService>(),
            r.Get<IIndicatedDataService>(),
            r.Get<ISchemaMatchingRowsService>(),
            r.Get<IExecutionValidationService>()));

        // Every strategy in RegisterExecutionStrategies passes this live value service.
        register.RegisterSingleton<IDOMExtractLiveValueService>(r => new DOMExtractLiveValueService(r.Get<IDOMExtractorService>(), r.Get<IDriverService>(), r.Get<ITaggedLoggerFactory>()));
        register.RegisterSingleton<IExecutionValidationService>(_ => new ExecutionValidationService());
        register.RegisterSingleton<IApplicationIdentifierProvider>(_ => new ApplicationIdentifierProvider());

        // The screenshot node provider is the dependency ScreenshotService takes on the next
        // statement.
        register.RegisterSingleton<IApplicationScreenshotNodeProvider>(r => new ApplicationScreenshotNodeProvider(
            r.Get<IDriverService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<ITaggedLoggerFactory>()));

        // IScreenshotService here is the Semantic contracts type selected by the using alias. It
        // is requested by CV, runtime, extraction, execution and indicated data.
        register.RegisterSingleton<IScreenshotService>(r => new ScreenshotService(
            r.Get<IDriverAsyncService>(),
            r.Get<IDriverAsyncBrowserService>(),
            r.Get<IActivityActionService>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<IConfigService>(),
            r.Get<IApplicationScreenshotNodeProvider>(),
            r.Get<IPersistenceService>(),
            r.Get<IUiHighlightService>(),
            r.Get<IApplicationWindowsService>(),
            r.Get<ITaggedLoggerFactory>()));

        // ServiceDependenciesVersionService needs only IHttpClientFactory.
        register.RegisterSingleton<IServiceDependenciesVersionService>(r => new ServiceDependenciesVersionService(r.Get<IHttpClientFactory>()));

        // ServerConfigurationService needs HTTP, telemetry, embedded resources and configuration.
        // Office 365, the PDF viewer, DOM extraction, Google Sheets, the rules manager and several
        // strategies request it.
        register.RegisterSingleton<IServerConfigurationService>(r => new ServerConfigurationService(
            r.Get<IHttpClientFactory>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<IEmbeddedResourceService>(),
            r.Get<IConfigService>()));

        // Configuration is bound to the static ActivitiesConfigService.Instance, so each
        // consumer's config reads go through that one object.
        register.RegisterSingleton<IConfigService>(_ => ActivitiesConfigService.Instance);
        register.RegisterSingleton<IKeyGeneratorService>(_ => new KeyGeneratorService());
        // The classifier combines HTTP, computer vision, indicated data and persistence.
        // CopyPasteService is its consumer.
        register.RegisterSingleton<IClassifierService>(r => new ClassifierService(
            r.Get<IHttpClientFactory>(),
            r.Get<IComputerVisionService>(),
            r.Get<IIndicatedDataService>(),
            r.Get<IPersistenceService>(),
            r.Get<ITaggedLoggerFactory>()));

        // ActivitiesAccessProviderService wraps IAccessProviderService with logging.
        register.RegisterSingleton<IActivitiesAccessProviderService>(r => new ActivitiesAccessProviderService(r.Get<IAccessProviderService>(), r.Get<ITaggedLoggerFactory>()));
        // The locator, HTTP client factory, account configuration, discovery, digitize extractor
        // and computer vision all request this identity provider.
        register.RegisterSingleton<IUserIdentityProvider>(r => new RuntimeUserIdentityProvider(r.Get<IActivitiesAccessProviderService>()));

        // ComputerVisionService takes the screenshot service, server locator and user identity.
        // IndicatedDataService, CV extraction and the DOM extractor request it.
        register.RegisterSingleton<IComputerVisionService>(r => new ComputerVisionService(
            r.Get<ICVRuntimeService>(),
            r.Get<IImageService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IConfigService>(),
            r.Get<IOperationContextService>(),
            r.Get<IScreenshotService>(),
            r.Get<ISemanticServerLocatorService>(),
            r.Get<IBrowserDebuggerScopeFactory>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IUserIdentityProvider>()));

        // SemanticRuntimeService combines DOM extraction, schema matching, screenshots,
        // SemanticService and IVisionService. CaptureElementsService and PromptToActionService
        // request it.
        register.RegisterSingleton<ISemanticRuntimeService>(r => new SemanticRuntimeService(
            r.Get<IDOMExtractorService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<ISchemaMatchingService>(),
            r.Get<IScreenshotService>(),
            r.Get<IBrowserDebuggerScopeFactory>(),
            r.Get<ISemanticService>(),
            r.Get<IVisionService>(),
            r.Get<ITaggedLoggerFactory>()));

        // The Google Sheets API factory receives the user consent service, which is bound further
        // down to GoogleSheetsUserConsentServiceNoImpl.
        register.RegisterSingleton<IGoogleSheetsApiServiceFactory>(r => new GoogleSheetsApiServiceFactory(
            r.Get<IDriverService>(),
            r.Get<IDriverBrowserService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<IPersistenceService>(),
            r.Get<IFileSystemService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IGoogleSheetsUserConsentService>()));

        // GoogleSheetsService builds on the API factory above and on DataTableService, which it
        // shares with ExecuteSchemaService.
        register.RegisterSingleton<IGoogleSheetsService>(r => new GoogleSheetsService(
            r.Get<IDriverAsyncService>(),
            r.Get<IConfigService>(),
            r.Get<IExternalPackagesService>(),
            r.Get<IGoogleSheetsApiServiceFactory>(),
            r.Get<IDataTableService>(),
            r.Get<IServerConfigurationService>()));

        register.RegisterSingleton<ISemanticGroupHighlightService>(r => new SemanticGroupHighlightService(r.Get<IDriverAsyncService>()));
        // OperationContextService takes only the logger. The HTTP client factory, telemetry,
        // consumption and several document services all request it.
        register.RegisterSingleton<IOperationContextService>(r => new OperationContextService(r.Get<ITaggedLoggerFactory>()));
        // The operation context strategy factory depends on the user id service, bound below to
        // DefaultActivitiesUserIdService.
        register.RegisterSingleton<IOperationContextStrategyFactory>(r => new OperationContextStrategyFactory(r.Get<IUserIdService>(), r.Get<ITaggedLoggerFactory>()));
        // Telemetry sends through IHttpClientFactory, which in turn depends on the locator and
        // identity chain.
        register.RegisterSingleton<ISemanticTelemetryService>(r => new SemanticTelemetryService(r.Get<IHttpClientFactory>(), r.Get<IOperationContextService>(), r.Get<ITaggedLoggerFactory>()));
        // IPersistenceService is bound to PersistenceServiceNoImpl. Every persistence consumer
        // here receives this binding, including user settings, schema matching, DOM extraction,
        // screenshots and the PDF service.
        register.RegisterSingleton<IPersistenceService>(_ => new PersistenceServiceNoImpl());
        // UserSettingsProvider is built on the persistence binding from the previous line.
        register.RegisterSingleton<IUserSettingsProvider>(r => new UserSettingsProvider(r.Get<IPersistenceService>()));
        register.RegisterSingleton<IUserIdService>(_ => new DefaultActivitiesUserIdService());
        // Execution data collection and Google Sheets user consent are both bound to NoImpl
        // classes. ExecuteSchemaWithDriverService and the Sheets API factory receive them.
        register.RegisterSingleton<IExecutionDataCollectionService>(_ => new ExecutionDataCollectionServiceNoImpl());
        register.RegisterSingleton<IGoogleSheetsUserConsentService>(_ => new GoogleSheetsUserConsentServiceNoImpl());

        // ExecutionUtilsService uses the driver and JS runner. ExecutionActionService and most
        // strategies request it.
        register.RegisterSingleton<IExecutionUtilsService>(r => new ExecutionUtilsService(
            r.Get<IDriverAsyncService>(),
            r.Get<IDriverService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>()));

        // Every strategy in RegisterExecutionStrategies passes ExecutionActionService, as do
        // several table strategies and the calendar and datepicker services.
        register.RegisterSingleton<IExecutionActionService>(r => new ExecutionActionService(
            r.Get<IActivityActionService>(),
            r.Get<ITextItemMatchingService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IDriverService>(),
            r.Get<IDriverBrowserService>(),
            r.Get<IConfigService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IUiInputService>()));

        // The state machine factory needs only logging. FormFieldExecutor is built on it.
        register.RegisterSingleton<IExecutionStateMachineFactory>(r => new ExecutionStateMachineFactory(r.Get<ITaggedLoggerFactory>()));
        register.RegisterSingleton<IFormFieldExecutor>(r => new FormFieldExecutor(r.Get<IExecutionStateMachineFactory>()));
        // TableExecutor takes the resolver r instead of typed services. It and FormFieldExecutor
        // are both arguments of ExecuteSchemaWithDriverService.
        register.RegisterSingleton<ITableExecutor>(r => new TableExecutor(r));
        // ExecutionInteractionService uses the driver, Win32 and JS runner. Every field strategy
        // passes it.
        register.RegisterSingleton<IExecutionInteractionService>(r => new ExecutionInteractionService(r.Get<IDriverService>(), r.Get<IWin32Service>(), r.Get<ISemaJsRunnerService>(), r.Get<ITaggedLoggerFactory>()));

        // The Wingman IPromptToActivitiesGeneratorService is written by its full name.
        // PromptToActionService requests it under that same full name.
        register.RegisterSingleton<UiPath.Semantic.Activities.Contracts.Wingman.IPromptToActivitiesGeneratorService>(r => new PromptToActivitiesGeneratorService(r.Get<IAccessProviderService>(), r.Get<IHttpClientFactory>(), r.Get<ITaggedLoggerFactory>()));
        register.RegisterSingleton<IExtractDataFromScreenService>(r => new ExtractDataFromScreenService(r.Get<IHttpClientFactory>(), r.Get<IAccessProviderService>(), r.Get<ITaggedLoggerFactory>()));
        // IExtractorService is named in full from Contracts.Services. The ExtractorService built
        // here uses DOM extraction, screenshots, the UI system service and operation context.
        register.RegisterSingleton<UiPath.Semantic.Activities.Contracts.Services.IExtractorService>(r => new ExtractorService(
            r.Get<IDOMExtractorService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IScreenshotService>(),
            r.Get<IUiSystemService>(),
            r.Get<IOperationContextService>(),
            r.Get<ITaggedLoggerFactory>()));

        // The ExecutionService class is constructed by its full Contracts.Services name. It
        // combines schema execution, action execution, the browser debugger scope, the driver and
        // screenshots.
        register.RegisterSingleton<UiPath.Semantic.Activities.Contracts.Services.IExecutionService>(r => new UiPath.Semantic.Activities.Contracts.Services.ExecutionService(
            r.Get<IExecuteSchemaWithDriverService>(),
            r.Get<IExecutionActionService>(),
            r.Get<IBrowserDebuggerScopeFactory>(),
            r.Get<IDriverService>(),
            r.Get<IScreenshotService>()));

        // PromptToActionService takes the generator, activity actions, async driver and browser
        // services, the runtime, SemanticActivityActionService and screen data extraction.
        register.RegisterSingleton<IPromptToActionService>(r => new PromptToActionService(
            r.Get<UiPath.Semantic.Activities.Contracts.Wingman.IPromptToActivitiesGeneratorService>(),
            r.Get<IActivityActionService>(),
            r.Get<IDriverAsyncBrowserService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IAccessProviderService>(),
            r.Get<ISemanticRuntimeService>(),
            r.Get<ISemanticActivityActionService>(),
            r.Get<IExtractDataFromScreenService>(),
            r.Get<ITaggedLoggerFactory>()));

        register.RegisterSingleton<UiPath.Semantic.Activities.Contracts.Services.IUiElementFactoryService>(r => new UiElementFactoryService(r.Get<IDriverService>()));
        // Registered near the end but already requested by SemanticService near the top.
        register.RegisterSingleton<UiPath.UIAutomationNext.Activities.Services.Contracts.IStringifyService>(_ => new StringifyService());

        // Both helpers add to the same register. Their factories request keys added both before
        // and after this call, such as IPdfService through IndicatedDataService and
        // DOMExtractorService.
        RegisterExecutionStrategies(register);
        RegisterTableExecutionStrategies(register);

        // CopyPasteService draws on element indication, classification, schema detection and the
        // runtime UI automation client.
        register.RegisterSingleton<ICopyPasteService>(r => new CopyPasteService(
            r.Get<IOperationContextService>(),
            r.Get<IIndicateElementDataService>(),
            r.Get<IClassifierService>(),
            r.Get<ISchemaDetectionService>(),
            r.Get<IRuntimeUIAutomationClientService>()));

        // ExecutionTriggersScopeFactory is built from the event monitor factory.
        // ExecuteSchemaWithDriverService requests it.
        register.RegisterSingleton<IExecutionTriggersScopeFactory>(r => new ExecutionTriggersScopeFactory(
            r.Get<IEventMonitorFactory>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<ITaggedLoggerFactory>()));

        register.RegisterSingleton<IImageDrawingService>(_ => new ImageDrawingService());
        register.RegisterSingleton<IDropDownDetectionService>(r => new DropDownDetectionService(r.Get<IVisionService>(), r.Get<IPersistenceService>(), r.Get<IConfigService>()));

        // IsEnabled is read inside the factory, so the choice is made when IPdfService is
        // resolved, not when Register runs. For example, with IsEnabled false,
        // PdfExtractorService, IndicatedDataService, PdfViewerService, ExecuteSchemaService and
        // IndicateElementDataService receive PdfServiceNoImpl, and none of the ten PdfService
        // arguments is requested.
        register.RegisterSingleton<IPdfService>(r => UiPath.UIAutomationNext.Activities.Services.PdfServiceLibrary.IsEnabled
            ? new UiPath.UIAutomationNext.Activities.Services.PdfService(
                r.Get<ITextItemMatchingService>(),
                r.Get<IProcessService>(),
                r.Get<IFileSystemService>(),
                r.Get<IExternalPackagesService>(),
                r.Get<IImageService>(),
                r.Get<IPersistenceService>(),
                r.Get<IConfigService>(),
                r.Get<ITaggedLoggerFactory>(),
                r.Get<IHttpClientFactory>(),
                r.Get<ISemanticTelemetryService>())
            : new PdfServiceNoImpl());

        // PdfExtractorService wraps whichever IPdfService the factory above chose.
        // SchemaDetectionService and DOMExtractorService request it.
        register.RegisterSingleton<IPdfExtractorService>(r => new PdfExtractorService(r.Get<IPdfService>()));

        register.RegisterSingleton<ITagIdService>(_ => new TagIdService());
        // DOMExtractorService requests PatternService. Its element factory, actions manager and
        // attribute provider are registered after it.
        register.RegisterSingleton<IPatternService>(r => new PatternService(
            r.Get<ITagIdService>(),
            r.Get<IPatternDomElementFactory>(),
            r.Get<IPatternActionsManager>(),
            r.Get<IAttributesProvider>()));

        // The pattern data factory feeds PatternFactory, which RulesManager below requests. Both
        // share ITagIdService with PatternDomElementFactory.
        register.RegisterSingleton<IPatternDataFactory>(r => new PatternDataFactory(r.Get<ITagIdService>()));
        register.RegisterSingleton<IPatternFactory>(r => new PatternFactory(r.Get<IPatternDataFactory>()));
        register.RegisterSingleton<IPatternDomElementFactory>(r => new PatternDomElementFactory(r.Get<ITagIdService>()));
        // RulesManager takes server configuration and PatternFactory, and DOMExtractorService
        // requests it.
        register.RegisterSingleton<IRulesManager>(r => new RulesManager(
            r.Get<IServerConfigurationService>(),
            r.Get<IPatternFactory>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IConfigService>()));

        register.RegisterSingleton<IPatternActionsManager>(_ => new PatternActionsManager());
        // The full name picks the Patterns.Contracts IAttributesProvider, the interface
        // PatternService requests.
        register.RegisterSingleton<UiPath.Semantic.Activities.Patterns.Contracts.IAttributesProvider>(r => new AttributesProvider(r.Get<IDriverService>(), r.Get<ISemaJsRunnerService>()));
    }

    /// <summary>
    /// Registers field strategies under their concrete class types, so callers must request them by
    /// class. Every strategy factory in this method passes IExecutionActionService,
    /// IExecutionInteractionService and IDOMExtractLiveValueService. The calendar widget and
    /// datepicker services are also added here.
    /// </summary>
    private static void RegisterExecutionStrategies(IServiceRegister register)
    {
        // CheckStrategy takes only the three services shared by all strategies in this method.
        register.RegisterSingleton<CheckStrategy>(r => new CheckStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // GenericWebSelectItemStrategy and CoupaSelectItemStrategy take the same nine services in
        // the same order.
        register.RegisterSingleton<GenericWebSelectItemStrategy>(r => new GenericWebSelectItemStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IActivityActionService>(),
            r.Get<IDriverService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>(),
            r.Get<ITaggedLoggerFactory>()));

        register.RegisterSingleton<CoupaSelectItemStrategy>(r => new CoupaSelectItemStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IActivityActionService>(),
            r.Get<IDriverService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>(),
            r.Get<ITaggedLoggerFactory>()));

        // WorkdaySelectItemStrategy uses text item matching and server configuration but takes
        // neither IActivityActionService nor the JS runner.
        register.RegisterSingleton<WorkdaySelectItemStrategy>(r => new WorkdaySelectItemStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IDriverService>(),
            r.Get<ITextItemMatchingService>(),
            r.Get<IConfigService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // DynamicsSelectItemStrategy uses the generic select list plus
        // IServerConfigurationService, inserted before the interaction service.
        register.RegisterSingleton<DynamicsSelectItemStrategy>(r => new DynamicsSelectItemStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IActivityActionService>(),
            r.Get<IDriverService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>(),
            r.Get<ITaggedLoggerFactory>()));

        // DetectElementTypeStrategy requests IExecutionDatepickerService, which is registered at
        // the end of this method.
        register.RegisterSingleton<DetectElementTypeStrategy>(r => new DetectElementTypeStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionDatepickerService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // VisionSelectItemStrategy combines the CV extractor and drop-down detection with image,
        // text matching and configuration services.
        register.RegisterSingleton<VisionSelectItemStrategy>(r => new VisionSelectItemStrategy(
            r.Get<ICVExtractorService>(),
            r.Get<IDropDownDetectionService>(),
            r.Get<IImageService>(),
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IDriverService>(),
            r.Get<IActivityActionService>(),
            r.Get<ITextItemMatchingService>(),
            r.Get<IConfigService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // TypeIntoWebInputStrategy and TypeIntoDesktopInputStrategy take the same four arguments
        // in the same order.
        register.RegisterSingleton<TypeIntoWebInputStrategy>(r => new TypeIntoWebInputStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // NativeSelectItemStrategy matches items through ITextItemMatchingService and acts through
        // IActivityActionService.
        register.RegisterSingleton<NativeSelectItemStrategy>(r => new NativeSelectItemStrategy(
            r.Get<IDriverService>(),
            r.Get<IActivityActionService>(),
            r.Get<ITextItemMatchingService>(),
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // RadioButtonGroupStrategy adds text item matching to the shared trio.
        // PlainRadioButtonStrategy below takes only the trio.
        register.RegisterSingleton<RadioButtonGroupStrategy>(r => new RadioButtonGroupStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<ITextItemMatchingService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        register.RegisterSingleton<PlainRadioButtonStrategy>(r => new PlainRadioButtonStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        register.RegisterSingleton<TypeIntoDesktopInputStrategy>(r => new TypeIntoDesktopInputStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // TypeIntoDatepickerStrategy and WorkdayTypeIntoDatepickerStrategy take the same seven
        // services in the same order, including IExecutionDatepickerService.
        register.RegisterSingleton<TypeIntoDatepickerStrategy>(r => new TypeIntoDatepickerStrategy(
            r.Get<IDriverService>(),
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IExecutionDatepickerService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // NetSuiteSelectItemStrategy is the only strategy here that takes
        // ISemanticTelemetryService.
        register.RegisterSingleton<NetSuiteSelectItemStrategy>(r => new NetSuiteSelectItemStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IActivityActionService>(),
            r.Get<ISemanticTelemetryService>(),
            r.Get<ITextItemMatchingService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IDriverService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // The NetSuite type-into strategy and its datepicker variant below both use
        // IActivityActionService and the driver alongside the shared trio.
        register.RegisterSingleton<NetSuiteTypeIntoStrategy>(r => new NetSuiteTypeIntoStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IActivityActionService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IDriverService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        register.RegisterSingleton<NetSuiteTypeIntoDatepickerStrategy>(r => new NetSuiteTypeIntoDatepickerStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<IActivityActionService>(),
            r.Get<IDriverService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        register.RegisterSingleton<WorkdayTypeIntoDatepickerStrategy>(r => new WorkdayTypeIntoDatepickerStrategy(
            r.Get<IDriverService>(),
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IExecutionDatepickerService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // SAPFioriTypeIntoDatepickerStrategy uses only the JS runner beyond the shared trio.
        register.RegisterSingleton<SAPFioriTypeIntoDatepickerStrategy>(r => new SAPFioriTypeIntoDatepickerStrategy(
            r.Get<IExecutionActionService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IDOMExtractLiveValueService>()));

        // The calendar widget service needs IExecuteSchemaWithDriverService. Within these
        // registrations that service's arguments never lead back to this one, so building it does
        // not loop.
        register.RegisterSingleton<IExecutionCalendarWidgetService>(r => new ExecutionCalendarWidgetService(
            r.Get<ICalendarWidgetExtractor>(),
            r.Get<IExecutionActionService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<IDriverService>(),
            r.Get<IExecuteSchemaWithDriverService>(),
            r.Get<ITaggedLoggerFactory>()));

        // The datepicker service wraps the calendar widget service. DetectElementTypeStrategy,
        // TypeIntoDatepickerStrategy and WorkdayTypeIntoDatepickerStrategy request it.
        register.RegisterSingleton<IExecutionDatepickerService>(r => new ExecutionDatepickerService(
            r.Get<IExecutionCalendarWidgetService>(),
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionUtilsService>(),
            r.Get<IDriverService>(),
            r.Get<IDriverBrowserService>(),
            r.Get<IConfigService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>()));
    }

    /// <summary>
    /// Registers table strategies under concrete class types as well. Each one except
    /// SAPTableExecutionStrategyFactory takes IDOMExtractorService, while the factory takes the
    /// resolver r.
    /// </summary>
    private static void RegisterTableExecutionStrategies(IServiceRegister register)
    {
        // DynamicsFinanceTableStrategy reads the DOM and acts through activity actions, using
        // server configuration.
        register.RegisterSingleton<DynamicsFinanceTableStrategy>(r => new DynamicsFinanceTableStrategy(
            r.Get<IDriverService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IDOMExtractorService>(),
            r.Get<IActivityActionService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<ITaggedLoggerFactory>()));

        // NetSuiteTableStrategy needs only the JS runner and DOM extraction.
        register.RegisterSingleton<NetSuiteTableStrategy>(r => new NetSuiteTableStrategy(
            r.Get<ISemaJsRunnerService>(),
            r.Get<IDOMExtractorService>()));

        // CoupaTableStrategy uses execution actions and interaction along with server
        // configuration.
        register.RegisterSingleton<CoupaTableStrategy>(r => new CoupaTableStrategy(
            r.Get<IDOMExtractorService>(),
            r.Get<IDriverAsyncService>(),
            r.Get<IExecutionActionService>(),
            r.Get<IExecutionInteractionService>(),
            r.Get<IServerConfigurationService>()));

        // The three SAP table executions share their first seven arguments. WebGui adds
        // IExecutionActionService, and SuccessFactors adds IExecutionInteractionService.
        register.RegisterSingleton<SAPFioriTableExecution>(r => new SAPFioriTableExecution(
            r.Get<IDriverService>(),
            r.Get<IDOMExtractorService>(),
            r.Get<IActivityActionService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IDriverBrowserService>(),
            r.Get<IServerConfigurationService>()));

        register.RegisterSingleton<SAPWebGuiTableExecution>(r => new SAPWebGuiTableExecution(
            r.Get<IDriverService>(),
            r.Get<IDOMExtractorService>(),
            r.Get<IActivityActionService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IDriverBrowserService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<IExecutionActionService>()));

        register.RegisterSingleton<SAPSuccessFactorsTableExecution>(r => new SAPSuccessFactorsTableExecution(
            r.Get<IDriverService>(),
            r.Get<IDOMExtractorService>(),
            r.Get<IActivityActionService>(),
            r.Get<ISemaJsRunnerService>(),
            r.Get<ITaggedLoggerFactory>(),
            r.Get<IDriverBrowserService>(),
            r.Get<IServerConfigurationService>(),
            r.Get<IExecutionInteractionService>()));

        // The SAP strategy factory receives only r.
        register.RegisterSingleton<SAPTableExecutionStrategyFactory>(r => new SAPTableExecutionStrategyFactory(r));
    }
}
