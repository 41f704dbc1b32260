using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api;

/// <summary>
/// Represents the unique identifiers of the features that Activities can take advantage of while executing in the Design host
/// </summary>
public static class DesignFeatureKeys
{
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.ISettingsService" />
    /// </summary>
    public const string Settings = nameof(Settings) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.ISettingsService" />
    /// </summary>
    public const string SettingsV2 = nameof(Settings) + "V2";
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.ISettingsService" />
    /// </summary>
    public const string SettingsV3 = nameof(Settings) + "V3";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.ISettingsService" />
    /// </summary>
    public const string SettingsV4 = nameof(Settings) + "V4";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.ISettingsService" />
    /// </summary>
    public const string SettingsV5 = nameof(Settings) + "V5";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IThemeService" />
    /// </summary>
    public const string Theme = nameof(Theme) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Wizard.IWizardService" />
    /// </summary>
    public const string Wizards = nameof(Wizards) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Wizard.IWizardService" />
    /// </summary>
    public const string WizardsV2 = nameof(Wizards) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Wizard.IWizardService" />
    /// </summary>
    public const string WizardsV3 = nameof(Wizards) + "V3";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Wizard.IWizardService" />
    /// </summary>
    public const string WizardsV4 = nameof(Wizards) + "V4";
    
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Wizard.IWizardService" />
    /// </summary>
    public const string WizardsV5 = nameof(Wizards) + "V5";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Wizard.IWizardService" />
    /// </summary>
    public const string WizardsV6 = nameof(Wizards) + "V6";
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Wizard.IWizardService" />
    /// </summary>
    public const string WizardsV7 = nameof(Wizards) + "V7";
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Wizard.IWizardService" />
    /// </summary>
    public const string WizardsV8 = nameof(Wizards) + "V8";
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAccessProviderService" />
    /// </summary>
    public const string AccessProvider = nameof(AccessProvider) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAccessProviderService" />
    /// </summary>
    public const string AccessProviderV2 = nameof(AccessProvider) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAccessProviderService" />
    /// </summary>
    public const string AccessProviderV3 = nameof(AccessProvider) + "V3";
    
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAccessProviderService" />
    /// </summary>
    public const string AccessProviderV4 = nameof(AccessProvider) + "V4";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.ITelemetryService" />
    /// </summary>
    public const string Telemetry = nameof(Telemetry) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzer = nameof(WorkflowAnalyzer) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV2 = nameof(WorkflowAnalyzer) + "V2";

    
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV3 = nameof(WorkflowAnalyzer) + "V3";
    
    /// <summary>
    /// Represents the feature of <see cref="IProjectPropertiesService" />
    /// </summary>
    public const string ProjectProperties = nameof(ProjectProperties) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IProjectPropertiesService" />
    /// </summary>
    public const string ProjectPropertiesV2 = nameof(ProjectProperties) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IProjectPropertiesService" />
    /// </summary>
    public const string ProjectPropertiesV3 = nameof(ProjectProperties) + "V3";

    /// <summary>
    /// Represents the feature of <see cref="IProjectPropertiesService" />
    /// </summary>
    public const string ProjectPropertiesV4 = nameof(ProjectProperties) + "V4";

    /// <summary>
    /// Represents the feature of <see cref="IProjectPropertiesService" />
    /// </summary>
    public const string ProjectPropertiesV5 = nameof(ProjectProperties) + "V5";

    /// <summary>
    /// Represents the feature of <see cref="IProjectDependenciesService" />
    /// </summary>
    public const string ProjectDependencies = nameof(ProjectDependencies) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IWorkflowOperationsService" />
    /// </summary>
    public const string WorkflowOperations = nameof(WorkflowOperations) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IWorkflowOperationsService" />
    /// </summary>
    public const string WorkflowOperationsV2 = nameof(WorkflowOperations) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IWorkflowOperationsService" />
    /// </summary>
    public const string WorkflowOperationsV3 = nameof(WorkflowOperations) + "V3";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV4 = nameof(WorkflowAnalyzer) + "V4";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV5 = nameof(WorkflowAnalyzer) + "V5";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV6 = nameof(WorkflowAnalyzer) + "V6";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV7 = nameof(WorkflowAnalyzer) + "V7";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV8 = nameof(WorkflowAnalyzer) + "V8";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV9 = nameof(WorkflowAnalyzer) + "V9";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV10 = nameof(WorkflowAnalyzer) + "V10";
    
    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV11 = nameof(WorkflowAnalyzer) + "V11";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV12 = nameof(WorkflowAnalyzer) + "V12";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV13 = nameof(WorkflowAnalyzer) + "V13";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV14 = nameof(WorkflowAnalyzer) + "V14";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV15 = nameof(WorkflowAnalyzer) + "V15";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV16 = nameof(WorkflowAnalyzer) + "V16";

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV17 = nameof(WorkflowAnalyzer) + "V17";
    
    /// <summary>
    /// Represents the feature of <see cref="IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV18 = nameof(WorkflowAnalyzer) + "V18";

    /// <summary>
    /// Represents the feature of <see cref="IAnalyzerService" />
    /// </summary>
    public const string WorkflowAnalyzerV19 = nameof(WorkflowAnalyzer) + "V19";

    /// <summary>
    /// Represents the feature of <see cref="IScopedActivitiesService" />
    /// </summary>
    public const string ScopedActivities = nameof(ScopedActivities) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IScopedActivitiesService" />
    /// </summary>
    public const string ActivitySynonyms = nameof(ActivitySynonyms) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="ITriggersService" />
    /// </summary>
    public const string ActivityTriggers = nameof(ActivityTriggers) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="ITriggersService2" />
    /// </summary>
    public const string ActivityTriggersV2 = nameof(ActivityTriggers) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="ILocalTriggersService" />
    /// </summary>
    public const string LocalTriggers = nameof(LocalTriggers) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IAttendedActivitiesService" />
    /// </summary>
    public const string AttendedActivities = nameof(AttendedActivities) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IExtensionsInstallerService" />
    /// </summary>
    public const string InstallExtensions = nameof(InstallExtensions) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IExtensionsInstallerService" />
    /// </summary>
    public const string GetExtensionStatus = nameof(GetExtensionStatus) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IExtensionsInstallerService" />
    /// </summary>
    public const string InstallExcelAddIn = nameof(InstallExcelAddIn) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IActivityFactoryService" />
    /// </summary>
    public const string ActivityFactory = nameof(ActivityFactory) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IActivityFactoryService" />
    /// </summary>
    public const string ActivityFactoryV2 = nameof(ActivityFactory) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IActivityFactoryService" />
    /// </summary>
    public const string ActivityFactoryV3 = nameof(ActivityFactory) + "V3";

    /// <summary>
    /// Represents the feature of <see cref="IActivityFactoryService" />
    /// </summary>
    public const string ActivityFactoryV4 = nameof(ActivityFactory) + "V4";

    /// <summary>
    /// Represents the feature of <see cref="IStudioDesignSettingsService" />
    /// </summary>
    public const string StudioDesignSettings = nameof(StudioDesignSettings) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IStudioDesignSettingsService" />
    /// </summary>
    public const string StudioDesignSettingsV2 = nameof(StudioDesignSettings) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IStudioDesignSettingsService" />
    /// </summary>
    public const string StudioDesignSettingsV3 = nameof(StudioDesignSettings) + "V3";

    /// <summary>
    /// Represents the feature of <see cref="IStudioDesignSettingsService" />
    /// </summary>
    public const string StudioDesignSettingsV4 = nameof(StudioDesignSettings) + "V4";
    
    /// <summary>
    /// Represents the feature of <see cref="Studio.Activities.Domain.UI.Service.IIsolatedExpressionService" />
    /// </summary>
    public const string ExpressionService = nameof(ExpressionService) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="Studio.Activities.Domain.UI.Service.IDesignTimeExpressionExpanderService" />
    /// </summary>
    public const string DesignTimeExpressionExpanderService = nameof(DesignTimeExpressionExpanderService) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IExclusiveScopedActivitiesService" />
    /// </summary>
    public const string ExclusiveScopedActivities = nameof(ExclusiveScopedActivities) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IMockingCapabilitiesService" />
    /// </summary>
    public const string MockingCapabilities = nameof(MockingCapabilities) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IMockingCapabilitiesService" />
    /// </summary>
    public const string MockingCapabilitiesV2 = nameof(MockingCapabilities) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryService" />
    /// </summary>
    public const string ObjectRecorderHighlight = nameof(ObjectRecorderHighlight);

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryService" />
    /// </summary>
    public const string ObjectRecorderCurrentElements = nameof(ObjectRecorderCurrentElements);

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryService" />
    /// </summary>
    public const string ObjectRepository = nameof(ObjectRepository) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryService" />
    /// </summary>
    public const string ObjectRepositoryV2 = nameof(ObjectRepository) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryService" />
    /// </summary>
    public const string ObjectRepositoryV3 = nameof(ObjectRepository) + "V3";

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryService.SyncObjects" />
    /// </summary>
    public const string SyncObjects = nameof(SyncObjects) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryService.SyncObjects" />
    /// </summary>
    public const string SyncObjectsV2 = nameof(SyncObjects) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryService" />
    /// </summary>
    public const string SimpleObjectRepository = nameof(SimpleObjectRepository) + "V1";

    /// <summary>
    /// Represents the feature for <see cref="IOrganizationalSettingsService" />
    /// </summary>
    public const string OrganizationalSettings = nameof(OrganizationalSettings) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="IWindowOperationsService" />
    /// </summary>
    public const string WindowOperations = nameof(WindowOperations) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IWindowOperationsService" />
    /// </summary>
    public const string WindowOperationsV2 = nameof(WindowOperations) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IPackageBindingService" />
    /// </summary>
    public const string PackageBindings = nameof(PackageBindings) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IPackageBindingService" />
    /// </summary>
    public const string PackageBindingsV2 = nameof(PackageBindings) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IPackageBindingService" />
    /// </summary>
    public const string PackageBindingsV3 = nameof(PackageBindings) + "V3";

    /// <summary>
    /// Represents the feature of <see cref="IPackageBindingService" />
    /// </summary>
    public const string PackageBindingsV4 = nameof(PackageBindings) + "V4";

    /// <summary>
    /// Represents the feature of <see cref="IPackageBindingService" />
    /// </summary>
    public const string PackageBindingsV5 = nameof(PackageBindings) + "V5";

    /// <summary>
    /// Represents the feature of <see cref="IPackageBindingService" />
    /// </summary>
    public const string PackageBindingsV6 = nameof(PackageBindings) + "V6";

    /// <summary>
    /// Represents the feature of <see cref="IPackageBindingService" />
    /// </summary>
    public const string PackageBindingsV7 = nameof(PackageBindings) + "V7";

    /// <summary>
    /// Represents the feature of <see cref="IOrchestratorApiService" />
    /// </summary>
    public const string OrchestratorApi = nameof(OrchestratorApi) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="ILicenseApiService" />
    /// </summary>
    public const string LicenseApi = nameof(LicenseApi) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="IBusyService" />
    /// </summary>
    public const string BusyService = nameof(BusyService) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IBusyService" />
    /// </summary>
    public const string BusyServiceV2 = nameof(BusyService) + "V2";
    
    /// <summary>
    /// Represents the feature of <see cref="Studio.Activities.Api.IModernClassicSettingService" />
    /// </summary>
    public const string ModernClassicSetting = nameof(ModernClassicSetting) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="IStudioXActivityCategoriesService" />
    /// </summary>
    public const string StudioXActivityCategoriesV2 = nameof(StudioXActivityCategoriesV2);

    /// <summary>
    /// Represents the feature of <see cref="Studio.Activities.Api.Activities.IActivitiesToolboxItemFilterService" />
    /// </summary>
    public const string ActivitiesToolboxItemFilter = nameof(ActivitiesToolboxItemFilter) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryServiceTarget.AutoCaptureElements" />
    /// </summary>
    public const string AutoCaptureElements = nameof(AutoCaptureElements);

    /// <summary>
    /// Represents the feature of <see cref="IObjectRepositoryServiceTarget.Duplicate" />
    /// </summary>
    public const string ObjectRecorderDuplicateEdit = nameof(ObjectRecorderDuplicateEdit);

    /// <summary>
    /// Represents the feature of <see cref="UiPath.Studio.Activities.Api.Screenshot.IScreenshotStorageService" />
    /// </summary>
    public const string ScreenshotStorageService = nameof(ScreenshotStorageService) + "V1";
    /// <summary>
    /// Represents the feature of <see cref="IVariableService" />
    /// </summary>
    public const string VariableService = nameof(VariableService) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IVariableService" />
    /// </summary>
    public const string VariableServiceV2 = nameof(VariableService) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="IArgumentService" />
    /// </summary>
    public const string ArgumentService = nameof(ArgumentService) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="IDialogService" />
    /// </summary>
    public const string DialogService = nameof(DialogService) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IOutputSymbolsMorphingScope"/>
    /// </summary>
    public const string OutputSymbolsMorphingScope = nameof(OutputSymbolsMorphingScope) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="IJitTypedDataTableService2"/>
    /// </summary>
    public const string JitTypedDataTableServiceV2 = nameof(JitTypedDataTableServiceV2);

    /// <summary>
    /// Represents the feature of <see cref="IJitTypedDataTableService3"/>
    /// </summary>
    public const string JitTypedDataTableServiceV3 = nameof(JitTypedDataTableServiceV3);

    /// <summary>
    /// Represents the feature of <see cref="IJitTypedDataTableService4"/>
    /// </summary>
    public const string JitTypedDataTableServiceV4 = nameof(JitTypedDataTableServiceV4);
    
    /// <summary>
    /// Represents the feature of <see cref="IJitTypedDataTableService5"/>
    /// </summary>
    public const string JitTypedDataTableServiceV5 = nameof(JitTypedDataTableServiceV5);

    /// <summary>
    /// Represents the feature of <see cref="IJitTypedDataTableService6"/>
    /// </summary>
    public const string JitTypedDataTableServiceV6 = nameof(JitTypedDataTableServiceV6);

    /// <summary>
    /// Represents the feature of <see cref="IJitTypedDataTableService7"/>
    /// </summary>
    public const string JitTypedDataTableServiceV7 = nameof(JitTypedDataTableServiceV7);
    
    /// <summary>
    /// Represents the feature of <see cref="IJitCustomTypeService3"/>
    /// </summary>
    public const string JitCustomTypeServiceV3 = nameof(JitCustomTypeServiceV3);

    /// <summary>
    /// Represents the feature of <see cref="IJitCustomTypeService4"/>
    /// </summary>
    public const string JitCustomTypeServiceV4 = nameof(JitCustomTypeServiceV4);

    /// <summary>
    /// Represents the feature of <see cref="IJitCustomTypeService5"/>
    /// </summary>
    public const string JitCustomTypeServiceV5 = nameof(JitCustomTypeServiceV5);
    
    /// <summary>
    /// Represents the feature of <see cref="IJitCustomTypeService6"/>
    /// </summary>
    public const string JitCustomTypeServiceV6 = nameof(JitCustomTypeServiceV6);

    /// <summary>
    /// Represents the feature of <see cref="IJitCustomTypeService7"/>
    /// </summary>
    public const string JitCustomTypeServiceV7 = nameof(JitCustomTypeServiceV7);

    /// <summary>
    /// Represents the feature of <see cref="IDesignTimeCustomTypeConverter2"/>
    /// </summary>
    public const string ReplaceCustomTypeV1 = nameof(ReplaceCustomTypeV1);

    /// <summary>
    /// Represents the feature of <see cref="IEntitiesBundleFactoryService"/>
    /// </summary>
    public const string EntitiesBundleFactoryV1 = nameof(EntitiesBundleFactoryV1);

    /// <summary>
    /// Represents the feature of <see cref="IEntitiesBundleFactoryService2"/>
    /// </summary>
    public const string EntitiesBundleFactoryV2 = nameof(EntitiesBundleFactoryV2);

    /// <summary>
    /// Represents the feature of <see cref="IEntitiesBundleFactoryService3"/>
    /// </summary>
    public const string EntitiesBundleFactoryV3 = nameof(EntitiesBundleFactoryV3);

    /// <summary>
    /// Represents the feature of <see cref="IFilterWidgetService.RefreshFilteringWidget"/>
    /// </summary>
    public const string FilterWidgetRefresh = nameof(FilterWidgetRefresh);

    /// <summary>
    /// Represents the feature of <see cref="IDialogService2"/>
    /// </summary>
    public const string DialogServiceV2 = nameof(DialogServiceV2);

    /// <summary>
    /// Represents the feature of <see cref="IUIConnectionService"/>
    /// </summary>
    public const string UIConnectionService = nameof(UIConnectionService) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IExpressionEditorService"/>
    /// </summary>
    public const string ExpressionEditor = nameof(ExpressionEditor)+ "V1";

    /// <summary>
    /// Represents the feature of <see cref="IOrchestratorFolderService"/>
    /// </summary>
    public const string OrchestratorFolderService = nameof(OrchestratorFolderService) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="IDotNETRuntimeService"/>
    /// </summary>
    public const string DotnetRuntime = nameof(DotnetRuntime) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="IFormStateService"/>
    /// </summary>
    public const string Forms = nameof(Forms) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IWidgetSupportService"/>
    /// </summary>
    public const string WidgetSupportInfoService = nameof(WidgetSupportInfoService) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IResultType"/>
    /// </summary>
    public const string ResultType = nameof(ResultType);

    /// <summary>
    /// Represents the feature of <see cref="ICodedWorkflowService{T}"/>
    /// </summary>
    public const string CodedWorkflows = nameof(CodedWorkflows) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="ICodedWorkflowService{T}"/>
    /// </summary>
    public const string DynamicActivities = nameof(DynamicActivities) + "v1";

    /// <summary>
    /// Represents the feature of <see cref="ICodedWorkflowService{T}"/>
    /// </summary>
    public const string ShowMessageDialog = nameof(ShowMessageDialog) + "v1";

    /// <summary>
    /// Represents the feature of SAP Integration service
    /// </summary>
    public const string SapIntegration = nameof(SapIntegration) + "v1";

    /// <summary>
    /// Represents the feature of <see cref="IOnlineServicesConfigurationManagementService"/>
    /// </summary>
    public const string OnlineServicesConfiguration = nameof(OnlineServicesConfiguration) + "v1";

    /// <summary>
    /// Represents the feature of document factory service
    /// </summary>
    public const string DocumentFactory = nameof(DocumentFactory) + "v1";

    /// <summary>
    /// Represents the feature of entitlements - <see cref="IPoliciesService"/>
    /// </summary>
    public const string PoliciesService = nameof(PoliciesService) + "v1";

    /// <summary>
    /// Represents the feature of <see cref="IToolboxService"/>
    /// </summary>
    public const string ToolboxService = nameof(ToolboxService) + "v1";
    
    /// <summary>
    /// Represents the feature of <see cref="IToolboxService"/>
    /// </summary>
    public const string ToolboxServiceV2 = nameof(ToolboxService) + "v2";

    /// <summary>
    /// Represents the feature of <see cref="IAiRobotService"/>
    /// </summary>
    public const string AiRobot = nameof(AiRobot) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IAutopilotPanelService"/>
    /// </summary>
    public const string AutopilotPanel = nameof(AutopilotPanel) + "V1";

    /// <summary>
    /// Represents the feature of <see cref="IAutopilotPanelService"/>
    /// </summary>
    public const string AutopilotPanelV2 = nameof(AutopilotPanel) + "V2";

    /// <summary>
    /// Represents the feature of <see cref="ICodeEditorService"/>
    /// </summary>
    public const string CodeEditorService = nameof(CodeEditorService) + "V1";
    
    /// <summary>
    /// Represents the feature of <see cref="Studio.Activities.Domain.UI.Service.IEntitlementsService"/>
    /// </summary>
    public const string EntitlementsService = nameof(EntitlementsService) + "v1";

    /// <summary>
    /// Represents the feature of the designer context menu
    /// </summary>
    public const string DesignerContextMenu = nameof(DesignerContextMenu) + "V1";

    /// <summary>
    /// Represents the feature of the activity factory search service
    /// </summary>
    public const string ActivityFactorySearchService = nameof(ActivityFactorySearchService) + "V1";

    /// <summary>
    /// Represents the feature of the designer properties panel
    /// </summary>
    public const string DesignerPropertiesPanel = nameof(DesignerPropertiesPanel) + "V1";

    /// <summary>
    /// Represents the feature of the morphing capabilities
    /// </summary>
    public const string MorphingCapabilities = nameof(MorphingCapabilities) + "V1";

    /// <summary>
    /// Represents the feature of the migrate project service
    /// </summary>
    public const string MigrateProjectService = nameof(MigrateProjectService) + "V1";

    /// <summary>
    /// Represents the feature of the feature service
    /// </summary>
    public const string FeatureService = nameof(FeatureService) + "V1";

    /// <summary>
    /// Represents the feature of the toolbox synonyms
    /// </summary>
    public const string ToolboxSynonyms = nameof(ToolboxSynonyms) + "V1";

    /// <summary>
    /// Represents the feature of the package management service
    /// </summary>
    public const string PackageManagementService = nameof(PackageManagementService) + "V1";

    /// <summary>
    /// Represents the feature of the optimized container property handling
    /// </summary>
    public const string OptimizedContainerPropertyHandling = nameof(OptimizedContainerPropertyHandling) + "V1";
}
/// <summary>
/// Represents the code for an error condition while getting the extension status
/// </summary>
[FeatureRequirement("GetExtensionStatusV1")]
public static class ExtensionStatusErrorCode
{
    /// <summary>
    /// Generic code condition  
    /// </summary>
    public const string UnknownError = nameof(UnknownError);

    /// <summary>
    /// Invalid or unsupported extension type
    /// </summary>
    public const string UnknownExtensionType = nameof(UnknownExtensionType);

    /// <summary>
    /// Extension type other than Add-in or Remote installation
    /// </summary>
    public const string StatusNotAvailalable = nameof(StatusNotAvailalable);

}
