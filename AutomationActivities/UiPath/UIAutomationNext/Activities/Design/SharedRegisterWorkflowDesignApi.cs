using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Design;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels.DragDrop;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Shared.RecoveryPanel;

namespace UiPath.UIAutomationNext.Activities.Design
{
    /// <summary>
    /// Hands the design host's API to the designers' parts that work through it, on every
    /// platform: the object repository's drag overlays, contents and selector, the designers' services
    /// that read the host (its theme and profile, windows, variables, expressions, widgets, code editor,
    /// project) and the recovery panel.
    /// </summary>
    internal static class SharedRegisterWorkflowDesignApi
    {
        /// <summary>
        /// A null api returns before anything is registered, so none of the parts below see a
        /// missing host.
        /// </summary>
        public static void Register(IWorkflowDesignApi api)
        {
            if (api == null)
            {
                return;
            }

            // The object repository's drop overlays, contents, selector and screen editor are
            // registered before the services, in the order listed.
            DropViewModelFactory.Register(api);
            ContentManager.Register<ObjectRepositoryScreenData>(api);
            ContentManager.Register<ObjectRepositoryTargetData>(api);
            UnifiedTargetSelector.Register(api);
            ObjectRepositoryScreenEditor.Register(api);
            // Synonyms are initialized only when the host reports that feature; otherwise
            // ActivitySynonymService is not touched here.
            if (api.HasFeature(DesignFeatureKeys.ActivitySynonyms))
                ActivitySynonymService.Initialize(api);

            InitializeServices(api, ServiceResolver.Instance);
            // The recovery panel gets the same resolver plus its Register method, so it can add
            // its own services to the process-wide resolver.
            RecoveryPanelServiceRegister.Initialize(api, ServiceResolver.Instance, ServiceResolver.Register);
        }

        /// <summary>
        /// Every service looked up here is optional. A lookup that yields null is skipped, not
        /// reported.
        /// </summary>
        internal static void InitializeServices(IWorkflowDesignApi api, IServiceResolver resolver)
        {
            StudioService.Instance.Initialize(api);
            resolver.Get<IProjectService>()?.Initialize(api);
            resolver.Get<IStudioWindowService>()?.Initialize(api);
            resolver.Get<IStudioGovernanceService>()?.Initialize(api);
            resolver.Get<IStudioDotnetRuntime>()?.Initialize(api);
            resolver.Get<IStudioCodedWfService>()?.Initialize(api);
            resolver.Get<IStudioLegacyPropertiesPanelService>()?.Initialize(api);
            resolver.Get<IExpressionTokenizerService>()?.Initialize(api);
            resolver.Get<ISimpleExpressionEditorFactory>()?.Initialize(api);
            resolver.Get<IWidgetSupportInfoService>()?.Initialize(api);

            // Variable and argument services sit behind separate host features, and both providers
            // get each call.
            if (api.HasFeature("VariableServiceV1"))
            {
                resolver.Get<IVariableManagementProvider>()?.InitializeVariableService(api);
                resolver.Get<IVariableTypeProvider>()?.InitializeVariableService(api);
            }

            if (api.HasFeature("ArgumentServiceV1"))
            {
                resolver.Get<IVariableManagementProvider>()?.InitializeArgumentService(api);
                resolver.Get<IVariableTypeProvider>()?.InitializeArgumentService(api);
            }

            // Without the object repository feature, LibraryService and IsObjectRepositoryEnforced
            // are not set by this method.
            if (api.HasFeature(ObjectRepositorySettings.FeatureKey))
            {
                var libraryService = new DesignLibraryService(new DesignerContract(api, ObjectRepositorySettings.FeatureKey));
                StudioService.Instance.LibraryService = libraryService;
                StudioService.Instance.IsObjectRepositoryEnforced = libraryService.IsEnforced();
                resolver.Get<ISyncObjectsService>()?.Initialize(libraryService, api);
                ActivityFactoryApiRegistration.Initialize(api, libraryService, resolver.Get<IObjectRepositoryDropService>());
            }
        }
    }
}
