using System;
using System.Activities;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Activities.Presentation.View;
using UiPath.Api;
using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Activities;
using UiPath.Studio.Activities.Api.BusyService;
using UiPath.Studio.Activities.Api.Expressions;

namespace UiPath.Studio.Activities.Api
{
    /// <summary>
    /// Needs the "WindowOperationsV1" feature. Disable and Enable need "WindowOperationsV2" as
    /// well, so check that feature too before calling them.
    /// </summary>
    [FeatureRequirement("WindowOperationsV1")]
    public interface IWindowOperationsService
    {
        /// <summary>
        /// Returns the window handle (HWND) of Studio's main window. The value is platform-specific, keeps its
        /// ownership and lifetime and must not be released by the caller.
        /// </summary>
        IntPtr GetMainWindowHandle();

        /// <summary>
        /// Minimizes Studio's main window to the taskbar / dock.
        /// </summary>
        void MinimizeMainWindow();

        /// <summary>
        /// Maximizes Studio's main window.
        /// </summary>
        void MaximizeMainWindow();

        /// <summary>
        /// Restores Studio's main window to its normal (restored/non-maximized) state.
        /// </summary>
        void RestoreMainWindow();

        /// <summary>
        /// Disables Studio's main window.
        /// </summary>
        [FeatureRequirement("WindowOperationsV2")]
        void DisableMainWindow();

        /// <summary>
        /// Enables Studio's main window.
        /// </summary>
        [FeatureRequirement("WindowOperationsV2")]
        void EnableMainWindow();
    }

    /// <summary>
    /// Defines a service for handling operations on the previously active workflow editor.
    /// </summary>
    public interface IWorkflowDesignApi : IHasFeature
    {
        /// <summary>
        /// Gets the organizational settings service.
        /// </summary>
        [FeatureRequirement("OrganizationalSettingsV1")]
        IOrganizationalSettingsService OrganizationalSettings { get; }

        /// <summary>
        /// Settings Service
        /// </summary>
        UiPath.Studio.Activities.Api.Settings.IActivitiesSettingsService Settings { get; }

        #region Known APIs

        /// <summary>
        /// Telemetry collecting API
        /// </summary>
        UiPath.Studio.Api.Telemetry.ITelemetryService Telemetry { get; }

        /// <summary>
        /// Theme API
        /// </summary>
        UiPath.Studio.Api.Theme.IThemeService Theme { get; }

        /// <summary>
        /// Wizards service
        /// </summary>
        UiPath.Studio.Activities.Api.Wizards.IWizardsService Wizards { get; }

        /// <summary>
        /// UiPath Access provider API
        /// </summary>
        UiPath.Activities.Api.Base.IAccessProvider AccessProvider { get; }

        /// <summary>
        /// Analyzer configuration service API
        /// </summary>
        UiPath.Studio.Activities.Api.Analyzer.IAnalyzerConfigurationService WorkflowAnalyzerConfigService { get; }

        /// <summary>
        /// Project properties service API and metadata for project properties persistance
        /// </summary>
        [FeatureRequirement("ProjectPropertiesV1")]
        UiPath.Studio.Activities.Api.ProjectProperties.IProjectPropertiesService ProjectPropertiesService { get; }

        /// <summary>
        /// Gets the project dependencies service property.
        /// </summary>
        [FeatureRequirement("ProjectDependenciesV1")]
        UiPath.Studio.Activities.Api.ProjectProperties.IProjectDependenciesService ProjectDependenciesService { get; }

        /// <summary>
        /// Scoped activities service API
        /// </summary>
        [FeatureRequirement("ScopedActivitiesV1")]
        UiPath.Studio.Activities.Api.ScopedActivities.IScopedActivitiesService ScopedActivitiesService { get; }

        /// <summary>
        /// Activity synonym service API
        /// </summary>
        [FeatureRequirement("ActivitySynonymsV1")]
        UiPath.Studio.Activities.Api.Activities.IActivitySynonymService ActivitySynonymService { get; }

        /// <summary>
        /// Attended activities service API
        /// </summary>
        [FeatureRequirement("AttendedActivitiesV1")]
        UiPath.Studio.Activities.Api.Activities.IAttendedActivityService AttendedActivityService { get; }

        /// <summary>
        /// Gets the design time expression expander service property.
        /// </summary>
        [FeatureRequirement("DesignTimeExpressionExpanderServiceV1")]
        IDesignTimeExpressionExpanderService DesignTimeExpressionExpanderService { get; }

        /// <summary>
        /// Gets the activity factory property.
        /// </summary>
        [FeatureRequirement("ActivityFactoryV1")]
        UiPath.Studio.Activities.Api.Activities.IActivityFactoryRepository ActivityFactory { get; }

        /// <summary>
        /// Gets the object library property.
        /// </summary>
        [FeatureRequirement("ObjectRepositoryV1")]
        UiPath.Studio.Activities.Api.ObjectLibrary.ILibraryService ObjectLibrary { get; }

        /// <summary>
        /// Gets the sync objects service property.
        /// </summary>
        [FeatureRequirement("SyncObjectsV2")]
        UiPath.Studio.Activities.Api.SyncObjects.ISyncObjectsService SyncObjectsService { get; }

        /// <summary>
        /// Gets the extensions installer service property.
        /// </summary>
        [FeatureRequirement("InstallExtensionsV1")]
        IExtensionsInstallerService ExtensionsInstallerService { get; }

        /// <summary>
        /// Gets the design studio settings service property.
        /// </summary>
        [FeatureRequirement("StudioDesignSettingsV1")]
        IStudioDesignSettingsService StudioDesignSettings { get; }

        /// <summary>
        /// Gets the expression service property.
        /// </summary>
        [FeatureRequirement("ExpressionServiceV1")]
        UiPath.Studio.Activities.Api.Expressions.IExpressionService ExpressionService { get; }

        /// <summary>
        /// Gets the exclusive scoped activities service property.
        /// </summary>
        [FeatureRequirement("ExclusiveScopedActivitiesV1")]
        UiPath.Studio.Activities.Api.ScopedActivities.IExclusiveScopedActivitiesService ExclusiveScopedActivitiesService { get; }

        /// <summary>
        /// Needs the "MockingCapabilitiesV1" feature before use, like the other gated members of
        /// this interface.
        /// </summary>
        [FeatureRequirement("MockingCapabilitiesV1")]
        UiPath.Studio.Activities.Api.Mocking.IMockActivityService MockActivityService { get; }

        /// <summary>
        /// Gets the window operations service.
        /// </summary>
        [FeatureRequirement("WindowOperationsV1")]
        IWindowOperationsService WindowOperations { get; }

        /// <summary>
        /// Gets the workflow operations service property.
        /// </summary>
        [FeatureRequirement("WorkflowOperationsV1")]
        UiPath.Studio.Activities.Api.Workflow.IWorkflowOperationsService WorkflowOperationsService { get; }

        /// <summary>
        /// Gets the AI robot service, with which a package registers the panels it shows in the AI
        /// robot area; null when the studio has none.
        /// </summary>
        [FeatureRequirement("AiRobotV1")]
        UiPath.Studio.Activities.Api.AiRobot.IAiRobotService AiRobotService { get; }

        /// <summary>
        /// Gets the package bindings service property.
        /// </summary>
        [FeatureRequirement("PackageBindingsV1")]
        UiPath.Studio.Activities.Api.PackageBindings.IPackageBindingsService PackageBindings { get; }

        /// <summary>
        /// Orchestrator api service
        /// </summary>
        [FeatureRequirement("OrchestratorApiV1")]
        IOrchestratorApiService OrchestratorApiService { get; }

        /// <summary>
        /// License api service
        /// </summary>
        [FeatureRequirement("LicenseApiV1")]
        UiPath.Studio.Activities.Api.Licensing.ILicenseApiService LicenseApiService { get; }

        /// <summary>
        /// Studio busy service. Used to signal busy status while performing long actions.
        /// </summary>
        [FeatureRequirement("BusyServiceV1")]
        UiPath.Studio.Activities.Api.BusyService.IStudioBusyService BusyService { get; }

        /// <summary>
        /// Activity triggers service
        /// </summary>
        [FeatureRequirement("ActivityTriggersV1")]
        UiPath.Studio.Activities.Api.Activities.IActivityTriggerService ActivityTriggerService { get; }

        /// <summary>
        /// Local trigger service
        /// </summary>
        [FeatureRequirement("LocalTriggersV1")]
        UiPath.Studio.Activities.Api.Activities.ILocalTriggersService LocalTriggersService { get; }

        /// <summary>
        /// Gets the cache storage service.
        /// </summary>
        [FeatureRequirement("ScreenshotStorageServiceV1")]
        UiPath.Studio.Activities.Api.FileService.IScreenshotStorageService ScreenshotStorageService { get; }

        /// <summary>
        /// Gets the variable service property.
        /// </summary>
        [FeatureRequirement("VariableServiceV1")]
        UiPath.Studio.Activities.Api.Locations.IVariableService VariableService { get; }

        /// <summary>
        /// Gets the argument service property.
        /// </summary>
        [FeatureRequirement("ArgumentServiceV1")]
        UiPath.Studio.Activities.Api.Locations.IArgumentService ArgumentService { get; }

        /// <summary>
        /// Orchestrator Folder service
        /// </summary>
        [FeatureRequirement("OrchestratorFolderServiceV1")]
        IOrchestratorFolderService OrchestratorFolderService { get; }

        /// <summary>
        /// Needs the "DialogServiceV1" feature. DialogIcons needs "DialogServiceV2".
        /// </summary>
        [FeatureRequirement("DialogServiceV1")]
        UiPath.Studio.Activities.Api.DialogServices.IDialogService DialogService { get; }
        
        /// <summary>
        /// Needs the "UIConnectionServiceV1" feature.
        /// </summary>
        [FeatureRequirement("UIConnectionServiceV1")]
        UiPath.Studio.Activities.Api.UiConnection.IUIConnectionService UIConnectionService { get; }

        /// <summary>
        /// Provides API access to the expression editor service
        /// </summary>
        [FeatureRequirement("ExpressionEditorV1")]
        UiPath.Studio.Activities.Api.ExpressionEditor.IExpressionEditorServiceFactory ExpressionEditorServiceFactory { get; }
        
        /// <summary>
        /// Provides API access to the design time form service
        /// </summary>
        [FeatureRequirement("FormsV1")]
        UiPath.Studio.Activities.Api.Forms.IDesignFormsService FormsService { get; }
        
        /// <summary>
        /// Provides API access to the design DotnetRuntime
        /// </summary>
        [FeatureRequirement("DotnetRuntimeV1")]
        UiPath.Activities.Api.Base.IDotnetRuntime DotnetRuntime { get; }

        /// <summary>
        /// Provides API access to the widget support info
        /// </summary>
        [FeatureRequirement("WidgetSupportInfoServiceV1")]
        UiPath.Studio.Activities.Api.Widgets.IWidgetSupportInfoService WidgetSupportInfoService { get; }
        
        /// <summary>
        /// Provides API access to the SapIntegration
        /// </summary>
        [FeatureRequirement("SapIntegrationv1")]
        UiPath.Studio.Activities.Api.SapIntegration.ISapIntegrationService SapIntegrationService { get; }

        /// <summary>
        /// Provides access to the online services configuration
        /// </summary>
        [FeatureRequirement("OnlineServicesConfigurationv1")]
        UiPath.Studio.Activities.Api.OnlineServices.IOnlineServicesConfiguration OnlineServicesConfiguration { get; }

        /// <summary>
        /// Provides extension access to the document factory service (adding nodes to the tree)
        /// </summary>
        [FeatureRequirement("DocumentFactoryv1")]
        UiPath.Studio.Activities.Api.DocumentFactory.IDocumentFactoryService DocumentFactoryService { get; }

        /// <summary>
        /// Provides extension access to policies service(allow or prevent runtime execution)
        /// </summary>
        [FeatureRequirement("PoliciesServicev1")]
        UiPath.Studio.Activities.Api.Policies.IPoliciesService PoliciesService { get; }

        /// <summary>
        /// Gets the service for extending the toolbox.
        /// </summary>
        [FeatureRequirement("ToolboxServicev1")]
        UiPath.Studio.Activities.Api.Activities.IApiToolboxService ToolboxService { get; }

        /// <summary>
        /// Gets the service for accessing the code editor.
        /// </summary>
        [FeatureRequirement("CodeEditorServiceV1")]
        UiPath.Studio.Activities.Api.CodeEditor.ICodeEditorService CodeEditorService { get; }

        /// <summary>
        /// Gets the service for accessing entitlements.
        /// </summary>
        [FeatureRequirement("EntitlementsServicev1")]
        UiPath.Studio.Activities.Api.Licensing.IEntitlementsService EntitlementsService { get; }

        /// <summary>
        /// Morphing activities service API
        /// </summary>
        [FeatureRequirement("MorphingCapabilitiesV1")]
        UiPath.Studio.Activities.Api.Morphing.IMorphActivityService MorphActivityService { get; }

        /// <summary>
        /// Migrate project service to migrate to the latest studio version.
        /// </summary>
        [FeatureRequirement("MigrateProjectServiceV1")]
        UiPath.Studio.Activities.Api.MigrateProject.IMigrateProjectService MigrateProjectService { get; }

        /// <summary>
        /// Provides access to the project features service.
        /// </summary>
        [FeatureRequirement("FeatureServiceV1")]
        UiPath.Studio.Activities.Api.Licensing.IApiFeatureService FeatureService { get; }
        
        /// <summary>
        /// Provides access to the package management service.
        /// </summary>
        [FeatureRequirement("PackageManagementServiceV1")]
        UiPath.Studio.Activities.Api.PackageManagement.IPackageManagementService PackageManagementService { get; }

        #endregion
    }
}

namespace UiPath.Studio.Activities.Api
{
    /// <summary>
    /// This static class defines well-known hosts that run or can run Studio. Used in profiles to define where the profile applies.
    /// </summary>
    [FeatureRequirement("StudioDesignSettingsV3")]
    public static class WellKnownHosts
    {
        /// <summary>
        /// Unique ID of the Studio Desktop host
        /// </summary>
        public const string StudioDesktop = "StudioDesktop";

        /// <summary>
        /// Unique ID of the host running Studio on .Net WASM running in the browser
        /// </summary>
        public const string StudioWebWasm = "StudioWebWasm";

        /// <summary>
        /// Unique ID of the host running Studio on the web server
        /// </summary>
        public const string StudioWebServer = "StudioWebServer";
    }

    /// <summary>
    /// Well known profiles whose values can be used in extensions that are checked for compatibility. Note that customers
    /// might create their own profiles with arbitrary names.
    /// </summary>
    [FeatureRequirement("StudioDesignSettingsV4")]
    public static class WellKnownProfiles
    {
        /// <summary>
        /// Unique ID of the Development profile used by Studio Desktop
        /// </summary>
        public const string StudioDesktopDevelopment = "Development";

        /// <summary>
        /// Unique ID of the Production/Business profile used by Studio Desktop
        /// </summary>
        public const string StudioDesktopBusiness = "Business";      
        
        /// <summary>
        /// Unique ID of the Console profile used by Studio Desktop
        /// </summary>
        public const string StudioDesktopConsole = "Console";
    }
}

namespace UiPath.Studio.Activities.Api.Activities
{
    /// <summary>
    /// Contains IDs to be used when defining new activity factories.
    /// </summary>
    [FeatureRequirement("ActivityFactoryV1")]
    public static class ActivityDataIds
    {
        /// <summary>
        /// Factory ID for Asset activity
        /// <seealso cref="UiPath.Studio.Activities.Api.Activities.IActivityFactoryRepository" />
        /// </summary>
        public const string AssetDataId = "dcc8c11e-9e8d-4b78-8d9b-c9b477bbea9e";

        /// <summary>
        /// Factory ID for Process activity
        /// <seealso cref="UiPath.Studio.Activities.Api.Activities.IActivityFactoryRepository" />
        /// </summary>
        public const string ProcessDataId = "c5afccd8-848d-47ab-b7ab-70dfda06afef";
        
        /// <summary>
        /// Factory ID for Queue activity
        /// <seealso cref="UiPath.Studio.Activities.Api.Activities.IActivityFactoryRepository" />
        /// </summary>
        public const string QueueDataId = "3c1ba64e-b67e-45de-870d-42dc043690bd";
        
        /// <summary>
        /// Factory ID for Entity activity
        /// <seealso cref="UiPath.Studio.Activities.Api.Activities.IActivityFactoryRepository" />
        /// </summary>
        public const string EntityDataId = "9bb4e195-07b5-48a0-8128-d09ce5806fec";

        /// <summary>
        /// Factory ID for UiElement activity.
        /// </summary>
        public const string UiElementDataId = "18f881f0-4676-4ddb-b34a-8e7c603c795d";
    }

    /// <summary>
    /// Represents the repository of activity factory methods.
    /// </summary>
    [FeatureRequirement("ActivityFactoryV1")]
    public interface IActivityFactoryRepository
    {
        /// <summary>
        /// Registers a new activity factory.
        /// </summary>
        [FeatureRequirement("ActivityFactoryV3")]
        void Register(RegisterArgs registerArgs);

        /// <summary>
        /// Registers a new activity factory.
        /// </summary>
        [FeatureRequirement("ActivityFactoryV2")]
        void Register(Type activityType, Func<string, Activity> activityFactory, string activityDataId);

        /// <summary>
        /// Registers a new activity factory.
        /// </summary>
        /// <param name="activityFactory">The factory method which gets an initial value of the first property and should return an instance of the provided activity type.</param>
        /// <param name="activityDataId">The id of the factory method.</param>
        /// <typeparam name="T">The activity type.</typeparam>
        void Register<T>(Func<string, T> activityFactory, string activityDataId) where T : Activity;
    }

    /// <summary>
    /// Synonyms are given per activity type and must be unique for that activity.
    /// </summary>
    [FeatureRequirement("ActivitySynonymsV1")]
    public interface IActivitySynonymService
    {
        /// <summary>
        /// Sets synonyms for an activity
        /// </summary>
        /// <param name="activity">The activity</param>
        /// <param name="synonyms">The synonyms. Must be unique per activity</param>
        void SetActivitySynonyms(Type activity, IReadOnlyCollection<string> synonyms);
    }

    /// <summary>
    /// Call IsEnabled first, since the host environment may not support triggers at all.
    /// </summary>
    [FeatureRequirement("ActivityTriggersV1")]
    public interface IActivityTriggerService
    {
        /// <summary>
        /// Indicates whether activity triggers are supported in the current host environment
        /// </summary>
        /// <returns>True if activity triggers supported, otherwise false</returns>
        bool IsEnabled();
        
        /// <summary>
        /// Sets TriggerType and TriggerId for a give activity type and mode
        /// </summary>
        /// <param name="activityType"></param>
        /// <param name="triggerData"></param>
        void SetData(Type activityType, TriggerData triggerData);
    }

    /// <summary>
    /// A null parentId reads the root. GetToolboxItems needs "ToolboxServicev2", while adding items
    /// needs only v1.
    /// </summary>
    [FeatureRequirement("ToolboxServicev1")]
    public interface IApiToolboxService
    {
        /// <summary>
        /// Adds an item to the toolbox.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddToolboxItem(ToolboxItem item);

        /// <summary>
        /// Gets the current toolbox items under the given parent.
        /// </summary>
        /// <param name="parentId">The parent item id or null for the root.</param>
        /// <returns>The collection of items under the given id.</returns>
        [FeatureRequirement("ToolboxServicev2")]
        IEnumerable<ToolboxItem> GetToolboxItems(string parentId);
    }
    
    /// <summary>
    /// Service that allows extensions to declare an activity as attended at startup
    /// </summary>
    [FeatureRequirement("AttendedActivitiesV1")]
    public interface IAttendedActivityService
    {
        /// <summary>
        /// Sets the activity as attended
        /// </summary>
        /// <param name="activity">The activity</param>
        void SetActivityAttended(Type activity);
    }

    /// <summary>
    /// Service that allows validating if feature is supported and fetching the local triggers metadata.
    /// </summary>
    [FeatureRequirement("LocalTriggersV1")]
    public interface ILocalTriggersService
    {
        /// <summary>
        /// Indicates whether local triggers are supported in the current host environment
        /// </summary>
        /// <returns>True if activity triggers supported, otherwise false</returns>
        bool IsSupported();

        /// <summary>
        /// Asynchronously fetches all local activity triggers metadata.
        /// </summary>
        /// <returns>Trigger metadata collection</returns>
        Task<List<TriggerMetadata>> GetLocalTriggers();
    }

    /// <summary>
    /// Service for searching among activities from the activity factory registry.
    /// </summary>
    [FeatureRequirement("ActivityFactorySearchServiceV1")]
    public interface ISearchActivityFactoryService
    {
        /// <summary>
        /// Performs a literal string search among all registered activities.
        /// </summary>
        /// <param name="args">The parameters of the search operation.</param>
        /// <returns>
        /// A <see cref="System.Threading.Tasks.Task"/> that returns a <see cref="SearchActivityFactoryResult"/> object with the result
        /// of the search operation.
        /// </returns>
        Task<SearchActivityFactoryResult> Search(SearchActivityFactoryArgs args);
    }

    /// <summary>
    /// These are string statuses, not an enum. Compare them by value, since a host may return any
    /// of these three. ExecutingAsync means the final result arrives only when the returned task
    /// completes.
    /// </summary>
    [FeatureRequirement("ActivityFactorySearchServiceV1")]
    public static class SearchActivityFactoryStatusCode
    {
        /// <summary>
        /// Represents the successful execution of the search operation - the provided callback has been called for all
        /// collected activities, or if matching activities have been found.
        /// </summary>
        public const string Success = "Success";

        /// <summary>
        /// Represents the cancellation of the search operation from within the implementation. It might happen if the
        /// callback has returned <c>true</c> (please prefer returning this with an exception), but also if the
        /// implementation decided to cancel for some other reason.
        /// </summary>
        public const string Canceled = "Canceled";

        /// <summary>
        /// Represents the status of the result when the search is executing asynchronously, and the returned task's
        /// completion is pending the result.
        /// </summary>
        public const string ExecutingAsync = "ExecutingAsync";
    }

    /// <summary>
    /// Values come from nameof, so they equal "Category" and "DesignerItem". Renaming a field would
    /// change the stored value.
    /// </summary>
    [FeatureRequirement("ToolboxServicev1")]
    public static class ToolboxItemKind
    {
        /// <summary>
        /// Represents category node in the toolbox.
        /// </summary>
        public const string Category = nameof(Category);

        /// <summary>
        /// Represents designer item such as activity.
        /// </summary>
        public const string DesignerItem = nameof(DesignerItem);
    }
}

namespace UiPath.Studio.Activities.Api.AiRobot
{
    /// <summary>
    /// AiRobot interface to suggest cards.
    /// </summary>
    [FeatureRequirement("AutopilotPanelV1")]
    public interface IAutopilotPanel
    {
        /// <summary>
        /// Add a card/message to the AI Robot conversation and open the AI panel if it is closed.
        /// </summary>
        /// <param name="card">Card containing the message</param>
        /// <returns>The id of the added card</returns>
        Task<string> AddCard(AutopilotPanelCard card);

        /// <summary>
        /// Add a card/message in the AI Robot conversation (optionally associated with the current."
        /// </summary>
        /// <param name="card">Card containing the message</param>
        /// <param name="linkedToCurrentWorkflow"> Add the card as a suggestion for the current activity, if any.
        /// Should be a conditional action from on event like DocumentWindow.Activite</param>
        /// <returns>The id of the added card</returns>
        [FeatureRequirement("AutopilotPanelV2")]
        Task<string> AddCard(AutopilotPanelCard card, bool linkedToCurrentWorkflow);

        /// <summary>
        /// Remove a card/message from the AI Robot conversation.  
        /// </summary>
        /// <param name="cardId">The card id</param>
        /// <returns>Confirmation</returns>
        Task<bool> RemoveCard(string cardId);
    }

    /// <summary>
    /// The source from which AI Robot content is taken. This needs the "AiRobotV1" feature.
    /// </summary>
    [FeatureRequirement("AiRobotV1")]
    public enum SourceType
    {
        /// <summary>
        /// Content comes from a package.
        /// </summary>
        Package,
        /// <summary>
        /// Content comes from a local file system path.
        /// </summary>
        LocalPath,
        /// <summary>
        /// Content comes from a URL.
        /// </summary>
        Url
    }
}

namespace UiPath.Studio.Activities.Api.Analyzer
{
    /// <summary>
    /// The result of an analyzer operation. HasErrors and Messages are both settable, so the two
    /// can get out of step.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether the result has errors.
        /// </summary>
        bool HasErrors { get; set; }

        /// <summary>
        /// Gets or sets the error messages.
        /// </summary>
        ICollection<String> Messages { get; set; }
    }

    /// <summary>
    /// Metadata needs WorkflowAnalyzerV17, exclusions need V19 and ActiveProfile needs V13.
    /// ActiveProfile is null when no profile is active.
    /// </summary>
    public interface IAnalyzerConfigurationService : IHasFeature
    {
        /// <summary>
        /// Add additional rule
        /// </summary>
        void AddRule<T>(UiPath.Studio.Activities.Api.Analyzer.Rules.Rule<T> rule) where T : UiPath.Studio.Analyzer.Models.IInspectionObject;

        /// <summary>
        /// Add additional counter
        /// </summary>
        void AddCounter<T>(UiPath.Studio.Activities.Api.Analyzer.Rules.Counter<T> counter) where T : UiPath.Studio.Analyzer.Models.IInspectionObject;

        /// <summary>
        /// Add additional metadata
        /// </summary>
        [FeatureRequirement("WorkflowAnalyzerV17")]
        void AddMetadata<T>(UiPath.Studio.Activities.Api.Analyzer.Rules.Metadata<T> metadata) where T : UiPath.Studio.Analyzer.Models.IInspectionObject;

        /// <summary>
        /// Add exclusion
        /// </summary>
        [FeatureRequirement("WorkflowAnalyzerV19")]
        void AddExclusion(Type inspectionObjectType, string ruleOrCounterId);

        /// <summary>
        /// Determine if a workflow element (activity, variable, expression etc) is opt-out from a specific rule or counter
        /// </summary>
        [FeatureRequirement("WorkflowAnalyzerV19")]
        bool IsExcluded(UiPath.Studio.Analyzer.Models.IWorkflowElement workflowElement, string ruleOrCounterId);

        /// <summary>
        /// Gets the current configuration profile.
        /// Returns null if there is no active profile.
        /// </summary>
        [FeatureRequirement("WorkflowAnalyzerV13")]
        string ActiveProfile { get; }
    }
}

namespace UiPath.Studio.Activities.Api.Analyzer.Rules
{
    /// <summary>
    /// A configurable parameter of an analyzer rule. ConstraintRegex and DefaultValue need
    /// "WorkflowAnalyzerV2".
    /// </summary>
    public interface IParameter 
    {
        /// <summary>
        /// The key that identifies the parameter.
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// The localized display name.
        /// </summary>
        string LocalizedDisplayName { get; set; }

        /// <summary>
        /// The current value as a string. DefaultValue applies when it is empty.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Applied the constraint for the value
        /// </summary>
        [FeatureRequirement("WorkflowAnalyzerV2")]
        string ConstraintRegex { get; set; }

        /// <summary>
        /// Default value if the setting is empty
        /// </summary>
        [FeatureRequirement("WorkflowAnalyzerV2")]
        string DefaultValue { get; set; }
    }

    /// <summary>
    /// Represents the metadata type
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV17")]
    public enum MetadataType
    {
        /// <summary>
        /// Metadata not tied to a specific application.
        /// </summary>
        Generic,
        /// <summary>
        /// Metadata about an application in use. Its kind is named by the ApplicationTypes strings.
        /// </summary>
        UseApplication
    }

    /// <summary>
    /// Exposes available application types for calculating metadata.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV17")]
    public static class ApplicationTypes
    {
        /// <summary>
        /// The desktop application type.
        /// </summary>
        public const string WindowsApplication = "WindowsApplication";

        /// <summary>
        /// The Google Chrome application type.
        /// </summary>
        public const string Chrome = "Chrome";

        /// <summary>
        /// The Microsoft Edge application type.
        /// </summary>
        public const string Edge = "Edge";

        /// <summary>
        /// The Internet Explorer application type.
        /// </summary>
        public const string InternetExplorer = "InternetExplorer";

        /// <summary>
        /// The Safari application type.
        /// </summary>
        public const string Safari = "Safari";

        /// <summary>
        /// The Opera application type.
        /// </summary>
        public const string Opera = "Opera";

        /// <summary>
        /// The Firefox application type.
        /// </summary>
        public const string Firefox = "Firefox";

        /// <summary>
        /// The Netscape application type.
        /// </summary>
        public const string Netscape = "Netscape";

        /// <summary>
        /// API application type
        /// </summary>
        public const string API = "API";
    }
}

namespace UiPath.Studio.Activities.Api.Analyzer.InspectionObjects
{
    /// <summary>
    /// The kind of template, which needs "WorkflowAnalyzerV11".
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV11")]
    public enum TemplateType
    {
        /// <summary>
        /// Template for execution.
        /// </summary>
        ExecutionTemplate,
        /// <summary>
        /// Template for a test case.
        /// </summary>
        TestCaseTemplate,
        /// <summary>
        /// Template of no specific kind.
        /// </summary>
        GenericTemplate
    }

    /// <summary>
    /// Describes a template file that the analyzer inspects.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV11")]
    public interface ITemplateModel
    {
        /// <summary>
        /// Path to the template file.
        /// </summary>
        string Path { get; set; }
        /// <summary>
        /// The kind of template.
        /// </summary>
        TemplateType Type { get; set; }
        /// <summary>
        /// Data variation associated with the template, kept as a string.
        /// </summary>
        string DataVariation { get; set; }
    }
}

namespace UiPath.Studio.Activities.Api.BusyService
{
    /// <summary>
    /// How blocking the busy scope will be.
    /// </summary>
    [FeatureRequirement("BusyServiceV2")]
    public enum ApiBusyMode
    {
        /// <summary>
        /// Studio user interface will be blocked when this busy scope starts and will be unblocked when it ends.
        /// </summary>
        Blocking,

        /// <summary>
        /// Studio user interface will not be blocked in any way.
        /// </summary>
        NonBlocking
    }

    /// <summary>
    /// A scope for the busy service. Create this object at the beginning of a long-running operation and dispose it when
    /// the operation is completed.
    /// </summary>
    [FeatureRequirement("BusyServiceV1")]
    public interface IStudioBusyScope : IDisposable
    {
        /// <summary>
        /// This is set when the scope is disposed. Dispose is synchronous but the shutdown of the scope might continue
        /// asynchronously. Use this if you need to make sure the scope actually ended before doing something else. Note
        /// that if you don't wait at all after disposing the scope, the busy scope will be shut down properly, but functions
        /// and documentation that uses this service might improperly assume the scope actually ended.
        /// </summary>
        Task DisposeTask { get; }

        /// <summary>
        /// Set a new status message while the scope is already running. This function retains API compatibility with the
        /// old busy service API, so the status is attributed to this scope. This can be used to update the progress of a
        /// long-running task without creating another scope.
        /// </summary>
        /// <param name="status">The new status</param>
        [FeatureRequirement("BusyServiceV2")]
        Task SetStatus(string status);

        /// <summary>
        /// Ends the busy scope asynchronously
        /// </summary>
        Task DisposeAsync();
    }

    /// <summary>
    /// Tag names here are plain strings compared by value, so a busy scope tagged "Project" blocks
    /// project actions, including undo, redo and creating files or activities, until that scope has
    /// actually ended. Disposing the scope does not mean it has ended. Await the scope's
    /// DisposeTask or DisposeAsync before starting a change that the tag would block, or the
    /// project can still show as busy.
    /// </summary>
    [FeatureRequirement("BusyServiceV2")]
    public static class ApiKnownBusyTags
    {
        /// <summary>
        /// A busy scope with this tag will block all actions related to the main project (that's basically anything
        /// when a project is opened in Studio). Actions without blocking on the project should be able to run in parallel
        /// with other actions related to the project (but may be also blocked by other busy scopes).
        ///
        /// Actions that might stop execution of the current project (such as undo, redo, creating new files or activities
        /// etc) are by default blocked via this tag. You may end this busy scope and create a new one prior to such a
        /// change, or even prior to starting the changes if properly awaited. Again: it is important that you wait until
        /// the busy scope actually ended (if you use the task from the busy operation), because otherwise the project will
        /// rightfully show as alive and available to make changes (that's how we found out that dispose is non-blocking when
        /// we implemented the service and some extension already used it the wrong way).
        /// </summary>
        public const string Project = "Project";
    }

    /// <summary>
    /// Each Begin call returns a scope that must be disposed when the operation ends. The status
    /// set through the service-level SetStatus belongs to no scope. It may fall back to an older
    /// message when a scope ends while other scopes are still active, which is why the scope's own
    /// SetStatus is preferred.
    /// </summary>
    [FeatureRequirement("BusyServiceV1")]
    public interface IStudioBusyService
    {
        /// <summary>
        /// Start a long-running operation.
        /// </summary>
        /// <param name="status">The new status</param>
        /// <returns>A busy scope to dispose when the operation ends. It's asynchronous, but the actual disposal might need time after
        /// the task is complete.</returns>
        Task<IStudioBusyScope> Begin(string status);

        /// <summary>
        /// Start a long-running operation.
        /// </summary>
        /// <param name="status">The new status</param>
        /// <returns>A busy scope to dispose when the operation ends. It's asynchronous, but the actual disposal might need
        /// time after the task is complete.</returns>
        [FeatureRequirement("BusyServiceV2")]
        Task<IStudioBusyScope> Begin(ApiBusyArgs args);

        /// <summary>
        /// Set a new status message while a scope is already running. This might revert to an older status message after a scope
        /// end if any other scope is still active. Note that this will records this activity attributed to no scope.
        /// </summary>
        /// <param name="status"></param>
        [Obsolete("Please use SetStatus")]
        Task SetStatus(string status);
    }
}

namespace UiPath.Studio.Activities.Api.CodeEditor
{
    /// <summary>
    /// API to bind to Studio's C# editor.
    /// </summary>
    [FeatureRequirement("CodeEditorServiceV1")]
    public interface ICodeEditorService
    {
        /// <summary>
        /// Whether the code editor is currently active or not.
        /// </summary>
        bool IsCodeEditorActive { get; }

        /// <summary>
        /// Moves the cursor inside of the <c>Execute</c> method if not already inside a code block.
        /// </summary>
        /// <returns><c>true</c> if the code editor is opened, <c>false</c> otherwise.</returns>
        Task<bool> MoveCursorToMethod();

        /// <summary>
        /// Gets all variables in scope at the current cursor position.
        /// </summary>
        /// <returns>The name and type of these variables.</returns>
        Task<IEnumerable<CodeVariableModel>> GetVariablesAtCursor();

        /// <summary>
        /// Inserts code at the current cursor position.
        /// </summary>
        /// <param name="code">The code to insert</param>
        /// <param name="insertCodeOptions">Customization options</param>
        /// <param name="cancellationToken">To cancel the insertion</param>
        /// <returns>A task that can be awaited for completion</returns>
        Task InsertCode(string code, InsertCodeOptions insertCodeOptions, CancellationToken cancellationToken);

        /// <summary>
        /// Generates code referring to an object target.
        /// </summary>
        /// <param name="reference">The object target to use as reference.</param>
        /// <returns>A string containing an expression referring to the object, or <c>null</c> if unsuccessful.</returns>
        Task<string> GetObjectDescriptorReferenceCode(string reference);
    }
}

namespace UiPath.Studio.Activities.Api.Designer
{
    /// <summary>
    /// Commands are grouped at different levels in the context menu.
    /// </summary>
    [FeatureRequirement("DesignerContextMenuV1")]
    public static class DesignerCommandGroup
    {
        /// <summary>
        /// Selected activities commands are grouped here.
        /// </summary>
        public const string Primary = nameof(Primary);

        /// <summary>
        /// Selected activities commands are moved to a submenu named Options (secondary group).
        /// </summary>
        public const string Secondary = nameof(Secondary);

        /// <summary>
        /// Selected activities commands that are refactoring related are moved to a submenu named Refactoring.
        /// </summary>
        public const string Refactoring = nameof(Refactoring);

        /// <summary>
        /// Selected activities commands that are controlling the designer are moved to a submenu named Designer controls.
        /// </summary>
        public const string DesignerControls = nameof(DesignerControls);

        /// <summary>
        /// Selected activities commands that are related to debugging are moved to a submenu named Debug.
        /// </summary>
        public const string Debug = nameof(Debug);

        /// <summary>
        /// Selected activities commands that are related to the help are moved to the bottom of the context menu.
        /// </summary>
        public const string Help = nameof(Help);

        /// <summary>
        /// Selected activities commands that are related to annotations.
        /// </summary>
        public const string AnnotationsPrimary = nameof(AnnotationsPrimary);

        /// <summary>
        /// Selected activities commands that are related to annotations in secondary menu.
        /// </summary>
        public const string AnnotationsSecondary = nameof(AnnotationsSecondary);
    }

    /// <summary>
    /// Every id is nameof its field, so the string equals the field name. Renaming a field changes
    /// the id the host matches against. Help appears both here and in DesignerCommandGroup with the
    /// same string "Help", though one names a command and the other a group.
    /// </summary>
    [FeatureRequirement("DesignerContextMenuV1")]
    public static class DesignerCommandId
    {
        /// <summary>
        /// <c>Copy</c> command copies the current selected activities (and their children).
        /// </summary>
        public const string Copy = nameof(Copy);

        /// <summary>
        /// <c>Cut</c> command removes the current selected activities (and their children) from designer.
        /// </summary>
        public const string Cut = nameof(Cut);

        /// <summary>
        /// <c>Paste</c> command pastes the copied/cut activities at the current location.
        /// </summary>
        public const string Paste = nameof(Paste);

        /// <summary>
        /// <c>Rename</c> command starts the edit mode for Display name of the current selected activity.
        /// </summary>
        public const string Rename = nameof(Rename);

        /// <summary>
        /// <c>Delete</c> command removes the current selected activities (and their children) from designer.
        /// </summary>
        public const string Delete = nameof(Delete);

        /// <summary>
        /// <c>RemoveSequence</c> command removes the current selected Sequence activity from designer.
        /// If no Sequence is selected this command will be disabled.
        /// </summary>
        public const string RemoveSequence = nameof(RemoveSequence);

        /// <summary>
        /// <c>SurroundWithTryCatch</c> command wraps the current selected activity with a Try Catch activity.
        /// Can be invoked on Primary selected activities in groups  <see cref="DesignerCommandGroup.Primary"/>.
        /// </summary>
        public const string SurroundWithTryCatch = nameof(SurroundWithTryCatch);

        /// <summary>
        /// <c>ExtractAsWorkflow</c> command extracts the selected tree of activities as a separate workflow.
        /// Can be invoked on Primary selected activities in groups <see cref="DesignerCommandGroup.Primary"/>.
        /// </summary>
        public const string ExtractAsWorkflow = nameof(ExtractAsWorkflow);

        /// <summary>
        /// <c>OpenInvokedWorkflow</c> command opens the current selected Invoke Workflow type activity invoked file.
        /// If the selected activity is not Invoke Workflow this command will be disabled.
        /// </summary>
        public const string OpenInvokedWorkflow = nameof(OpenInvokedWorkflow);

        /// <summary>
        /// <c>AutoArrange</c> command arranges visually all the activities inside the current opened workflow.
        /// </summary>
        public const string AutoArrange = nameof(AutoArrange);

        /// <summary>
        /// <c>AnnotationsMenu</c> root node for extensions adding annotation menus.
        /// </summary>
        public const string AnnotationsMenu = nameof(AnnotationsMenu);

        /// <summary>
        /// <c>AddAnnotation</c> command created an annotation in designer and starts edit mode for the new annotation.
        /// </summary>
        public const string AddAnnotation = nameof(AddAnnotation);

        /// <summary>
        /// <c>EditAnnotation</c> command starts edit mode for the current selected annotation.
        /// </summary>
        public const string EditAnnotation = nameof(EditAnnotation);

        /// <summary>
        /// <c>DeleteAnnotation</c> command removes the current selected annotation from designer.
        /// </summary>
        public const string DeleteAnnotation = nameof(DeleteAnnotation);

        /// <summary>
        /// <c>ShowAllAnnotations</c> command shows all annotations in the designer.
        /// </summary>
        public const string ShowAllAnnotations = nameof(ShowAllAnnotations);

        /// <summary>
        /// <c>HideAllAnnotations</c> command hides all annotations in the designer.
        /// </summary>
        public const string HideAllAnnotations = nameof(HideAllAnnotations);

        /// <summary>
        /// <c>DeleteAllAnnotations</c> command deletes all annotations in the designer.
        /// </summary>
        public const string DeleteAllAnnotations = nameof(DeleteAllAnnotations);

        /// <summary>
        /// <c>ExportAsImageMenu</c> root node for extensions adding export as image menus.
        /// </summary>
        public const string ExportAsImageMenu = nameof(ExportAsImageMenu);

        /// <summary>
        /// <c>EnableActivity</c> command enables the selected activity.
        /// </summary>
        public const string EnableActivity = nameof(EnableActivity);

        /// <summary>
        /// <c>DisableActivity</c> command disables the selected activity.
        /// </summary>
        public const string DisableActivity = nameof(DisableActivity);

        /// <summary>
        /// <c>ZoomToActivity</c> command zooms in to the selected activity.
        /// </summary>
        public const string ZoomToActivity = nameof(ZoomToActivity);

        /// <summary>
        /// <c>ZoomOutFromActivity</c> command zooms out from the selected activity.
        /// </summary>
        public const string ZoomOutFromActivity = nameof(ZoomOutFromActivity);

        /// <summary>
        /// <c>DebugMenu</c> root node for extensions adding debug menus.
        /// </summary>
        public const string DebugMenu = nameof(DebugMenu);

        /// <summary>
        /// <c>ToggleBreakpoint</c> command toggles the breakpoints in the current selected selected activity.
        /// </summary>
        public const string ToggleBreakpoint = nameof(ToggleBreakpoint);

        /// <summary>
        /// <c>ToggleBookmark</c> command toggles the current selected activity as bookmark.
        /// </summary>
        public const string ToggleBookmark = nameof(ToggleBookmark);

        /// <summary>
        /// <c>EditBreakpoint</c> command creates a conditional breakpoint for the selected activity.
        /// </summary>
        public const string EditBreakpoint = nameof(EditBreakpoint);

        /// <summary>
        /// <c>RunToActivity</c> command starts debugging and stops on the current selected activity.
        /// </summary>
        public const string RunToActivity = nameof(RunToActivity);

        /// <summary>
        /// <c>DebugFromHere</c> command starts debugging from the current selected activity.
        /// </summary>
        public const string DebugFromHere = nameof(DebugFromHere);

        /// <summary>
        /// <c>TestActivity</c> command starts the test activity flow for the selected activity.
        /// Use the <seealso cref="UiPath.Studio.Activities.Api.ITestActivityService"/> to set the activity as testable or not.
        /// </summary>
        public const string TestActivity = nameof(TestActivity);
        
        /// <summary>
        /// <c>Help</c> command opens the help url (if there is any) for the selected activity.
        /// </summary>
        public const string Help = nameof(Help);

        /// <summary>
        /// <c>SurroundWithMock</c> command wraps the current selected activity with a Mock activity.
        /// Can be invoked on Primary selected activities in groups  <see cref="DesignerCommandGroup.Primary"/>.
        /// </summary>
        public const string SurroundWithMock = nameof(SurroundWithMock);        
    }


    /// <summary>
    /// Designer common services.
    /// </summary>
    [FeatureRequirement("DesignerPropertiesPanelV1")]
    public interface IDesignerLegacyPropertiesPanelService
    {
        /// <summary>
        /// Refresh the properties panel for the current selected activity/activities.
        /// </summary>
        void Refresh();
    }
}

namespace UiPath.Studio.Activities.Api.DialogServices
{
    /// <summary>
    /// Icon names are lowercase strings passed as values, so they must match this exact spelling.
    /// </summary>
    [FeatureRequirement("DialogServiceV2")]
    public static class DialogIcons
    {
        /// <summary>
        /// Lowercase value. It differs from the PascalCase nameof constants used elsewhere in this
        /// file.
        /// </summary>
        public const string Info = "info";
        /// <summary>
        /// Lowercase value, like the other dialog icon names.
        /// </summary>
        public const string Error = "error";
        /// <summary>
        /// Lowercase value, like the other dialog icon names.
        /// </summary>
        public const string Warning = "warning";
        /// <summary>
        /// Lowercase value, like the other dialog icon names.
        /// </summary>
        public const string Experimental = "experimental";
    }
    
    /// <summary>
    /// Both overloads are asynchronous, so await the task to get the user's answer.
    /// </summary>
    [FeatureRequirement("DialogServiceV1")]
    public interface IDialogService
    {
        /// <summary>
        /// The returned int is the dialog's result. Its meaning depends on the Dialog passed in.
        /// </summary>
        Task<int> ShowMessage(Dialog message);
        /// <summary>
        /// The generic overload returns the custom web dialog's own typed result instead of an int.
        /// </summary>
        Task<T> ShowMessage<T>(UiPath.Studio.Activities.Api.DialogServices.Web.CustomWebDialog<T> customDialog );
    }
}

namespace UiPath.Studio.Activities.Api.DocumentFactory
{
    /// <summary>
    /// Each value is nameof the field, so renaming a field changes the string sent to the host.
    /// Values name the slot after which a new document entry is placed, or First for the top.
    /// </summary>
    [FeatureRequirement("DocumentFactoryv1")]
    public static class DocumentFactoryPosition
    {
        /// <summary>
        /// Equal to "First". Places the entry before all the others.
        /// </summary>
        public const string First = nameof(First);
        /// <summary>
        /// Equal to "AfterSequence".
        /// </summary>
        public const string AfterSequence = nameof(AfterSequence);
        /// <summary>
        /// Equal to "AfterFlowchart".
        /// </summary>
        public const string AfterFlowchart = nameof(AfterFlowchart);
        /// <summary>
        /// Equal to "AfterStateMachine".
        /// </summary>
        public const string AfterStateMachine = nameof(AfterStateMachine);
        /// <summary>
        /// Equal to "AfterForm".
        /// </summary>
        public const string AfterForm = nameof(AfterForm);
        /// <summary>
        /// Equal to "AfterCodedWorkflow".
        /// </summary>
        public const string AfterCodedWorkflow = nameof(AfterCodedWorkflow);
        /// <summary>
        /// Equal to "AfterTestCase".
        /// </summary>
        public const string AfterTestCase = nameof(AfterTestCase);
        /// <summary>
        /// Equal to "AfterCodedTestCase".
        /// </summary>
        public const string AfterCodedTestCase = nameof(AfterCodedTestCase);
        /// <summary>
        /// Equal to "AfterCodeSourceFile".
        /// </summary>
        public const string AfterCodeSourceFile = nameof(AfterCodeSourceFile);
        /// <summary>
        /// Equal to "AfterFromWorkflowTemplate".
        /// </summary>
        public const string AfterFromWorkflowTemplate = nameof(AfterFromWorkflowTemplate);
        /// <summary>
        /// Equal to "AfterGlobalHandler".
        /// </summary>
        public const string AfterGlobalHandler = nameof(AfterGlobalHandler);
    }
    
    /// <summary>
    /// RegisterDefinition is marked obsolete as unstable. Each call overrides the earlier
    /// definitions, and it may return null when registration fails, so check the result before
    /// disposing it.
    /// </summary>
    [FeatureRequirement("DocumentFactoryv1")]
    public interface IDocumentFactoryService
    {
        /// <summary>
        /// Register a new document definition, and returns a disposable object you should use to cleanup your registration
        /// when you are done (e.g. on extension unload). When invoked, a definition overrides any previously created ones.
        /// </summary>
        /// <param name="definition">The definition</param>
        /// <returns>The disposable object to cleanup your registration when you are done or null if the registration was not successful</returns>
        [Obsolete("Not stable do not use for production")]
        IDisposable RegisterDefinition(DocumentFactoryDefinition definition);
    }
}

namespace UiPath.Studio.Activities.Api.ExpressionEditor
{
    /// <summary>
    /// Each Create call returns a new editor service configured by the given arguments.
    /// </summary>
    [FeatureRequirement("ExpressionEditorV1")]
    public interface IExpressionEditorServiceFactory
    {
        /// <summary>
        /// Create an expression editor service like the one used by Studio for its property panel.
        /// </summary>
        /// <param name="createArgs"></param>
        /// <returns></returns>
        ISimpleExpressionEditorService Create(CreateArgs createArgs);
    }
    
    /// <summary>
    /// TextCommitted fires after a commit. Read the new text from Value then, not before.
    /// </summary>
    [FeatureRequirement("ExpressionEditorV1")]
    public interface ISimpleExpressionEditorEvents
    {
        /// <summary>
        /// Called when text was committed by the editor. Read it via Value.Get().
        /// </summary>
        event EventHandler TextCommitted;

        /// <summary>
        /// Called when committing text was cancelled by the editor.
        /// </summary>
        event EventHandler EditingCanceled;
    }

    /// <summary>
    /// The expression editor service that can show an expression when initialized using the ExpressionEditorServiceFactory.
    /// </summary>
    [FeatureRequirement("ExpressionEditorV1")]
    public interface ISimpleExpressionEditorService : IExpressionEditorService, ISimpleExpressionEditorEvents
    {
        /// <summary>
        /// Setup the editor for multi-line editing.
        /// </summary>
        void SetupMultiLine();
      
        /// <summary>
        /// Setup the editor for single-line editing.
        /// </summary>
        void SetupSingleLine();      
    }
}

namespace UiPath.Studio.Activities.Api.Expressions
{
    /// <summary>
    /// Provides functionality to translate a wspace expression with the use of the design-time variables and constants.
    /// </summary>
    [FeatureRequirement("DesignTimeExpressionExpanderServiceV1")]
    public interface IDesignTimeExpressionExpanderService
    {
        /// <summary>
        /// This method translates the given expression using the design-time variables and constants that are in the scope of the given activity
        /// </summary>
        /// <param name="originalExpression">The original expression</param>
        /// <returns>The translated expression</returns>
        string ExpandString(string originalExpression);

        /// <summary>
        /// This method creates a VB dynamic string by adding the '$' sign at the beginning of the given value.
        /// </summary>
        /// <param name="originalValue">The original value</param>
        /// <returns>A VB dynamic string</returns>
        string GenerateDynamicString(string originalValue);
    }

    /// <summary>
    /// The expression language is passed as a string. A language the host does not accept raises
    /// UnsupportedExpressionLanguageException instead of returning an empty list.
    /// </summary>
    [FeatureRequirement("ExpressionServiceV1")]
    public interface IExpressionService
    {
        /// <summary>
        /// Returns the parts of an expression of type <see cref="UiPath.Studio.Activities.Api.Expressions.Token"/>.
        /// </summary>
        /// <param name="expression">The expression to be parsed in parts.</param>
        /// <param name="expressionLanguage">The language of the expression</param>
        /// <exception cref="UnsupportedExpressionLanguageException" />
        IEnumerable<Token> GetIdentifierAndLiteralList(string expression, string expressionLanguage);
    }
    
    /// <summary>
    /// Each value is nameof its own field, for example ObjectCreation equals "ObjectCreation".
    /// </summary>
    [FeatureRequirement("ExpressionServiceV1")]
    public static class TokenType
    {
        /// <summary>
        /// Equal to "ObjectCreation".
        /// </summary>
        public const string ObjectCreation = nameof(TokenType.ObjectCreation);
        /// <summary>
        /// Equal to "IdentifierReference".
        /// </summary>
        public const string IdentifierReference = nameof(TokenType.IdentifierReference);
        /// <summary>
        /// Equal to "LiteralUsage".
        /// </summary>
        public const string LiteralUsage = nameof(TokenType.LiteralUsage);
    }
}

namespace UiPath.Studio.Activities.Api.FileService
{
    /// <summary>
    /// Defines a service used for reading and writing the screenshot store
    /// </summary>
    [FeatureRequirement("ScreenshotStorageServiceV1")]
    public interface IScreenshotStorageService
    {
        /// <summary>
        /// Saves an image to the screenshot store
        /// </summary>
        /// <param name="imageName">The image name</param>
        /// <param name="content">The content to save</param>
        Task SaveImageAsync(string imageName, Stream content);
        
        /// <summary>
        /// Reads an image from the screenshot store
        /// </summary>
        /// <param name="imageName">The image name</param>
        /// <returns>The read stream</returns>
        Task<Stream> ReadImageAsync(string imageName);
        
        /// <summary>
        /// Deletes an image from the screenshot store
        /// </summary>
        /// <param name="imageName">The image name</param>
        /// <returns></returns>
        Task DeleteImageAsync(string imageName);
    }
}

namespace UiPath.Studio.Activities.Api.Forms
{
    /// <summary>
    /// Error codes returned by form discovery and wizard APIs.
    /// </summary>
    [FeatureRequirement("FormsV1")]
    public static class FormErrorCodes
    {
        /// <summary>
        /// Form could not be found in the project.
        /// </summary>
        public const string FormNotFound = nameof(FormNotFound);

        /// <summary>
        /// Unknown error occured during executing the action.
        /// </summary>
        public const string UnknownError = nameof(UnknownError);
    }

    /// <summary>
    /// Allowed form design technologies.
    /// </summary>
    [FeatureRequirement("FormsV1")]
    public static class FormKind
    {
        /// <summary>
        /// Form is designed in form.io web designer.
        /// </summary>
        public const string FormIo = nameof(FormIo);

        /// <summary>
        /// Form is designed in HTML.
        /// </summary>
        public const string Html = nameof(Html);
    }

    
    /// <summary>
    /// Service to use DataForm services during design time
    /// </summary>
    [FeatureRequirement("FormsV1")]
    public interface IDesignFormsService
    {
        /// <summary>
        /// Retrieves every custom events given form declared during the design process at runtime.
        /// </summary>
        /// <param name="form">Given form to get events for</param>
        Task<IReadOnlyCollection<FormEventDefinition>> GetAvailableEvents(FormMetadata form);
        
        /// <summary>
        /// Retrieves every field given form declared during the design process at runtime.
        /// </summary>
        /// <param name="form">Given form to get fields for</param>
        Task<IReadOnlyCollection<FormFieldDefinition>> GetAvailableFields(FormMetadata form);

        /// <summary>
        /// Retrieves every available form in project.
        /// </summary>
        Task<IReadOnlyCollection<FormMetadata>> GetAvailableForms();
        
        /// <summary>
        /// Tells the form editor the current form to edit.
        /// </summary>
        /// <param name="form">Current form to edit</param>
        void NotifyFormSelected(FormMetadata form);

        /// <summary>
        /// Register a new form observer when available. Observers will be notified of any form selection changes on the webview
        /// </summary>
        /// <param name="args">The arguments for the form observer</param>
        /// <returns>A disposable object to cleanup your observer when you are done</returns>
        IDisposable RegisterFormObserver(FormObserverArgs args);

        /// <summary>
        /// Checks if it is possible to create a form through a wizard.
        /// </summary>
        /// <returns>Success if possible false and more information in case not.</returns>
        Result CanStartNewFormWizard();
        
        /// <summary>
        /// Starts a form creation wizard asking for form details from end user.
        /// </summary>
        Task<FormMetadata> StartNewFormWizard();

        /// <summary>
        /// Tries to get the form metadata for the given form source.
        /// </summary>
        /// <param name="formId">The id of the designated form source</param>
        /// <param name="metadata">The metadata of the form, if found</param>
        /// <returns>Indicates whether action was successful or not</returns>
        bool TryGetFormMetadata(FormSourceId formId, out FormMetadata metadata);

        
        /// <summary>
        /// Registers a factory for generating custom trigger node.
        /// </summary>
        /// <param name="factory">The factory for the form event trigger</param>
        void RegisterFormEventTriggerFactory(FormEventTriggerFactory factory);
    }
}

namespace UiPath.Studio.Activities.Api.Licensing
{
    /// <summary>
    /// Service class for accessing project features.
    /// </summary>
    [FeatureRequirement("FeatureServiceV1")]
    public interface IApiFeatureService
    {
        /// <summary>
        /// Checks whether the active project has a particular feature enabled.
        /// In case the active project is not available, the method defaults to <c>false</c>.
        /// </summary>
        /// <param name="featureName">The name of the feature.</param>
        /// <param name="showNotification"><c>true</c> to show a Studio notification when the feature is unavailable, <c>false</c> otherwise.</param>
        /// <returns>
        /// <c>true</c> if the active project has a license that supports this feature, <c>false</c> otherwise.
        /// </returns>
        bool HasFeature(string featureName, bool showNotification = true);

        /// <summary>
        /// Checks whether the active project has a particular feature enabled.
        /// In case the active project is not available, the method defaults to <c>false</c>.
        /// </summary>
        /// <param name="featureName">The name of the feature.</param>
        /// <param name="showNotification"><c>true</c> to show a Studio notification when the feature is unavailable, <c>false</c> otherwise.</param>
        /// <param name="token">A cancellation token to cancel fetching the license if the extension doesn't need to wait for it anymore.</param>
        /// <returns>
        /// <c>true</c> if the active project has a license that supports this feature, <c>false</c> otherwise.
        /// </returns>
        Task<bool> HasFeatureAsync(string featureName, bool showNotification = true, CancellationToken token = default);
    }

    /// <summary>
    /// Served from a cache. The server is called only when the cache is empty or expired, so the
    /// first call may be slow.
    /// </summary>
    [FeatureRequirement("EntitlementsServicev1")]
    public interface IEntitlementsService
    {
        /// <summary>
        /// Gets the entitlement for the provided feature name from the cache and gets the data
        /// from the server if cache is not initialized or has expired.
        /// </summary>
        /// <param name="entitlement">entitlement unique id</param>
        /// <returns>Entitlement object</returns>
        Task<Entitlement> GetEntitlement(string entitlement);
    }

    /// <summary>
    /// Before the first authentication finishes, the user info may be incomplete. Register a
    /// handler to be told when it becomes available or changes.
    /// </summary>
    [FeatureRequirement("LicenseApiV1")]
    public interface ILicenseApiService
    {
        /// <summary>
        /// Gets current HOST machine license edition
        /// </summary>
        /// <returns>
        /// An implementation defined string value that represents the current license edition
        /// Possible values are described in <see cref="LicenseEdition"/> static class
        /// </returns>
        string GetLicenseEdition();
        
        /// <summary>
        /// Gives information about the status of the current user
        /// </summary>
        /// <returns>
        /// An UserInfo object containing the logged in user's information
        /// </returns>
        UserInfo GetUserInfo();
        
        /// <summary>
        /// Registers a state handle to be called whenever the authenticated user information changes or when first
        /// authentication operation ends and information is available.
        /// </summary>
        /// <param name="userInfoStateHandler"></param>
        void RegisterUserInfoHandler(Action<UserInfo> userInfoStateHandler);
    }
    
    /// <summary>
    /// Values equal their field names through nameof. Undefined means GetLicenseEdition has not
    /// been called yet.
    /// </summary>
    [FeatureRequirement("LicenseApiV1")]
    public static class LicenseEdition
    {
        /// <summary>
        /// <see cref="ILicenseApiService.GetLicenseEdition"/> has not been called yet
        /// </summary>
        public const string Undefined = nameof(Undefined);
        /// <summary>
        /// There are not UiPath products registered on the HOST machine or a valid edition cannot be deduced 
        /// </summary>
        public const string Basic = nameof(Basic);
        /// <summary>
        /// Current Studio license edition is community
        /// </summary>
        public const string Community = nameof(Community);
        /// <summary>
        /// Current Studio license edition is academic
        /// </summary>
        public const string Academic = nameof(Academic);
        /// <summary>
        /// Current Studio license edition is trial
        /// This is returned when there's one or multiple UiPath products installed
        /// </summary>
        public const string Trial = nameof(Trial);
        /// <summary>
        /// Current Studio/Robot license edition is enterprise
        /// This is returned when there's one or multiple UiPath products installed
        /// </summary>
        public const string Enterprise = nameof(Enterprise);
        /// <summary>
        /// Current Studio is a developer version obtained using a company account
        /// </summary>
        public const string UiPathers = nameof(UiPathers);
    }

    /// <summary>
    /// Values equal their field names. Only SignedInConfirmed means the token was confirmed by the
    /// service.
    /// </summary>
    [FeatureRequirement("LicenseApiV1")]
    public static class UserInfoState
    {
        /// <summary>
        /// Studio failed to initialize AuthenticationService due to system misconfiguration
        /// </summary>
        public const string SignInUnavailable = nameof(SignInUnavailable);
        /// <summary>
        /// There is no logged in user, waiting for the user to initiate sign in
        /// </summary>
        public const string SignedOut = nameof(SignedOut);
        /// <summary>
        /// The user signed in but the token was not service confirmed
        /// </summary>
        public const string SignedInUnconfirmed = nameof(SignedInUnconfirmed);
        /// <summary>
        /// The user signed in and has a service confirmed token
        /// </summary>
        public const string SignedInConfirmed = nameof(SignedInConfirmed);
    }

    /// <summary>
    /// Feature names passed to IApiFeatureService.HasFeature.
    /// </summary>
    [FeatureRequirement("FeatureServiceV1")]
    public static class WellKnownFeatures
    {
        /// <summary>
        /// Equal to "LongRunningWorkflow".
        /// </summary>
        public const string LongRunningWorkflow = nameof(LongRunningWorkflow);
    }
}

namespace UiPath.Studio.Activities.Api.Locations
{
    /// <summary>
    /// Validates names of variables and arguments.
    /// </summary>
    [FeatureRequirement("VariableServiceV1")]
    public interface ILocationValidationService
    {
        /// <summary>
        /// Gets the validation results for the given name
        /// </summary>
        /// <param name="name">The name to validate</param>
        /// <returns>The validations of the name</returns>
        NameValidations GetNameValidations(string name);
    }

    /// <summary>
    /// Works on the currently selected root activity. CreateVariable returns null when no variable
    /// was created. The filter defaults to null, which the host is given as is.
    /// </summary>
    [FeatureRequirement("VariableServiceV1")]
    public interface IVariableService : ILocationValidationService
    {
        /// <summary>
        /// Gets the collection of variables present on the current selected root activity
        /// </summary>
        /// <returns>A collection of VariableInfo objects</returns>
        IEnumerable<VariableInfo> GetVariables(Func<Type, bool> filter = null);

        /// <summary>
        /// Gets the default value of the given variable
        /// </summary>
        /// <param name="variable">The VariableInfo object</param>
        /// <returns>The default value</returns>
        string GetDefaultValue(VariableInfo variable);

        /// <summary>
        /// Sets the default value of the given variable
        /// </summary>
        /// <param name="variable">The VariableInfo object</param>
        /// <param name="expression">The new default value expression</param>
        /// <returns>The success of the operation</returns>
        VariableInfo SetDefaultValue(VariableInfo variable, string expression);

        /// <summary>
        /// Renames the given variable
        /// </summary>
        /// <param name="variable">The VariableInfo object</param>
        /// <param name="newName">The new name of variable</param>
        /// <returns>The success of the operation</returns>
        VariableInfo RenameVariable(VariableInfo variable, string newName);

        /// <summary>
        /// Creates a new variable for the current selected root activity
        /// </summary>
        /// <param name="args">The details of the new variable</param>
        /// <returns>A VariableInfo object containing the details of the created variable, or null if the variable wasn't created</returns>
        VariableInfo CreateVariable(CreateVariableArgs args);

        /// <summary>
        /// Removes a variable from current selected root activity
        /// </summary>
        /// <param name="variable"></param>
        /// <returns>The success of the operation</returns>
        bool RemoveVariable(VariableInfo variable);

    }
    
    /// <summary>
    /// Works on the currently selected root activity. SetDefaultValue returns null on failure, so
    /// check the result before using it.
    /// </summary>
    [FeatureRequirement("ArgumentServiceV1")]
    public interface IArgumentService : ILocationValidationService
    {
        /// <summary>
        /// Gets the collection of arguments present on the current selected root activity
        /// </summary>
        /// <returns>A collection of ArgumentInfo objects</returns>
        IEnumerable<ArgumentInfo> GetArguments(Func<Type, bool> filter = null);

        /// <summary>
        /// Sets the default value of the given argument
        /// </summary>
        /// <param name="argument">The ArgumentInfo object</param>
        /// <param name="expression">The new default value expression</param>
        /// <returns>The ArgumentInfo object containing the updated details or null if the operation failed</returns>
        ArgumentInfo SetDefaultValue(ArgumentInfo argument, string expression);
        /// <summary>
        /// Renames the given argument
        /// </summary>
        /// <param name="argument">The ArgumentInfo object</param>
        /// <param name="newName">The new name of argument</param>
        /// <returns>The success of the operation</returns>
        ArgumentInfo RenameArgument(ArgumentInfo argument, string newName);

        /// <summary>
        /// Creates a new argument for the current selected root activity
        /// </summary>
        /// <param name="args">The details of the new argument</param>
        /// <returns>An ArgumentInfo object containing the details of the created argument</returns>
        ArgumentInfo CreateArgument(CreateArgumentArgs args);

        /// <summary>
        /// Removes an argument from current selected root activity
        /// </summary>
        /// <param name="argument"></param>
        /// <returns>The success of the operation</returns>
        bool RemoveArgument(ArgumentInfo argument);
    }
}
