/*
 * Builds the designer metadata for the core activities and prepares host services when the
 * designer API is supplied. Initialize takes the host API object and sets the contract retriever.
 * For non-portable projects it also publishes settings, sets HasSettings and registers services
 * gated by host feature names. Register gathers every attribute into one builder through a fixed
 * sequence of Add calls, adds the resulting table to the MetadataStore, then wires the theme and
 * the message-box and window callbacks. Initialize must run before Register for settings to be
 * counted, because Register reads HasSettings.
 */
using System;
using System.Activities.Presentation;
using System.Activities.Presentation.Metadata;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.PropertyEditing;
using System.Activities.Presentation.View.OutlineView;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using static UiPath.NativeMessageBox;
using UiPath.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Rules;
using UiPath.Core.Activities.Design.Services;
using ProjectService = UiPath.Core.Activities.Design.Services.ProjectService;
using UiPath.Core.Activities.Design.ViewModels;
using UiPath.Core.Activities.Rules;
using UiPath.Platform.ResourceHandling;
using UiPath.Platform.Triggers;
using UiPath.Shared;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Contracts;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Design;
using UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.TargetSelector;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Vision;
using UiPath.Vision.Core;
using MessageBoxOptions = UiPath.NativeMessageBox.MessageBoxOptions;
using MessageBoxResult = UiPath.NativeMessageBox.MessageBoxResult;

namespace UiPath.Core.Activities.Design
{
    public partial class DesignerMetadata : DesignerMetadataCore, IRegisterMetadata
    {
        /// <summary>
        /// Set to true only after Settings.Publish succeeds in InitializeInternal. Register reads
        /// it to decide whether required-argument attributes go into the table.
        /// </summary>
        internal static bool HasSettings { get; private set; }

        private void InitializeInternal(object api)
        {
            // The cast yields null when api does not implement IWorkflowDesignApi, which is why
            // each feature check below tests for null before calling HasFeature.
            var designApi = api as IWorkflowDesignApi;
            // Captures the raw api rather than designApi and builds a new DesignerContract with
            // the given fn on each call.
            ContractRetriever = (fn) => new DesignerContract(api, fn);
            // Portable projects stop here, after the contract retriever is set and the designers'
            // host registration of their platform has run, so settings, HasSettings and every
            // host feature below stay uninitialized for them.
            if (IsPortableProject)
            {
                new PortableRegisterWorkflowDesignApi().Initialize(designApi);
                return;
            }

            // The designers' own parts that work through the host (object repository, services)
            // get the API.
            SharedRegisterWorkflowDesignApi.Register(designApi);

            // Runs before HasSettings is set, so HasSettings stays false if Publish throws.
            // PropertySettings then shares the same retriever that Initialize just set.
            Settings.Publish(designApi);
            PropertySettings.ContractRetriever = ContractRetriever;
            HasSettings = true;

            // Runs after settings are available and before any feature-gated service is
            // registered.
            OnInitialize(designApi);

            // Each feature block is independent. A host that lacks a feature name simply skips
            // that service, and the remaining checks still run.
            if (designApi != null && designApi.HasFeature("WorkflowAnalyzerV1"))
            {
                RegisterAnalyzerConfiguration.Initialize(designApi);
            }

            if (designApi != null && designApi.HasFeature("ScopedActivitiesV1"))
            {
                ScopedActivitiesService.Initialize(designApi);
            }

            if (designApi != null && designApi.HasFeature("ProjectPropertiesV1"))
            {
                ProjectService.Initialize(designApi);
            }

            if (designApi != null && designApi.HasFeature("ExclusiveScopedActivitiesV1"))
            {
                // The trigger activity types are handed to the host only when it reports exclusive
                // scoped activities. Any trigger type missing from this array is not registered
                // there.
                TriggerContracts.RegisterTriggerTypes(designApi, new Type[]
                {
                    typeof(ClickTriggerV2),
                    typeof(ClickImageTriggerV2),
                    typeof(KeyPressTriggerV2),
                    typeof(HotkeyTriggerV2),
                    typeof(SystemTriggerV2),
                    typeof(MouseTriggerV2),
                    typeof(SapSessionTrigger),
                    typeof(ElementStateChangeTrigger),
                    typeof(ElementAttributeChangeTrigger),
                });
            }
        }

        public void Initialize(object api)
        {
            // With a null api nothing is initialized. HasSettings therefore stays false, and a
            // later Register adds the required-argument attributes.
            if (api == null) return;

            InitializeInternal(api);
        }

        public void Register()
        {
            // A failed check only shows an error box. Registration below continues either way.
            if (!UIANextPackageValidation.IsInstalled())
            {
                MessageBoxEx.Show(Properties.UiPath_Core_Activities_Design.RemoveUIANext, Properties.UiPath_Core_Activities_Design.PackageDependencyError,
                    MessageBoxButton.OK, MessageBoxImage.Error, null);
            }

            // Every Add step writes into this one builder, and a single table is created and added
            // to the MetadataStore.
            var builder = new AttributeTableBuilder();
            AddDesignerAttributes(builder);
            AddBrowsableAttribute(builder);
            AddDisplayNameAttribute(builder);
            AddCategoryAttribute(builder);
            AddColorAttribute(builder);
            AddEditorAttributes(builder);
            AddPropertyEditors(builder);
            AddActivityMetadata(builder);
            AddCustomAttributes(builder);
            AddDescriptionAttributes(builder);
            AddDefaultTypeArgumentAttribute(builder);
            // For example, if Register runs without a prior non-null Initialize, HasSettings is
            // false and the required-argument attributes are added. After a full non-portable
            // Initialize they are skipped.
            if (!HasSettings)
                AddRequiredArgumentAttribute(builder);

            RemoveOutlineVisibilityAttribute(builder);

            MetadataStore.AddAttributeTable(builder.CreateTable());

            SetupTheme();
            SetupWindowService();
        }

        private static void SetupWindowService()
        {
            // The window service is resolved on every call, not when the delegate is assigned.
            // ShowError and ShowInfo report OK whatever the user does.
            Setup.ShowError = s =>
            {
                ServiceResolver.Get<IWindowService>().ShowError(s);
                return MessageBoxResult.OK;
            };

            Setup.ShowInfo = s =>
            {
                ServiceResolver.Get<IWindowService>().ShowInfo(s);
                return MessageBoxResult.OK;
            };

            Setup.ShowQuestion = s => ServiceResolver.Get<IWindowService>().ShowQuestion(s);
            // The option flags become the button set and icon. When custom results exist, their
            // texts label the buttons, and the returned text is mapped back to that entry's
            // Position. First therefore requires the returned result to match one of the custom
            // texts.
            Setup.Show = settings =>
                {
                    var result = MessageBoxEx.Show(settings.Text, settings.Title,
                        AsButton(settings.Options), AsIcon(settings.Options), settings.DefaultResult,
                        settings.CustomResults?.Select(x => x.Text)?.ToArray());

                    if (settings.CustomResults?.Any() == true)
                    {
                        var defaultCustom = settings.CustomResults.First(x => x.Text == result);
                        return defaultCustom.Position;
                    }

                    return result;
                };

            // This is a method group, so the service is resolved each time the provider is called.
            Setup.UiExplorerServiceProvider = ServiceResolver.Get<IUiExplorerService>;
            // The theme is read once, at setup, and falls back to Theme.Default when no studio
            // service is registered.
            Setup.Theme = ServiceResolver.Get<IStudioService>()?.Theme ?? Theme.Default;
            NativeWindow.MainWindowHandleProvider = () =>
                ServiceResolver.Get<IWindowService>().GetMainWindowHandle();

            TargetAnchorableEditor.EditWithSelectorEditorFunc = TargetObjectContainerViewModel.EditWithSelectorEditor;
        }

        private static MessageBoxButton AsButton(MessageBoxOptions options)
        {
            // The checks run in precedence order. Options carrying both YesNo and OKCancel, for
            // example, produce YesNo, and options with no button flag produce OK.
            if (options.HasFlag(MessageBoxOptions.YesNoCancel)) return MessageBoxButton.YesNoCancel;
            if (options.HasFlag(MessageBoxOptions.YesNo)) return MessageBoxButton.YesNo;
            if (options.HasFlag(MessageBoxOptions.OKCancel)) return MessageBoxButton.OKCancel;
            return MessageBoxButton.OK;
        }

        private static MessageBoxImage AsIcon(MessageBoxOptions options)
        {
            // The first matching flag wins in this order: Information, Warning, Question, Error.
            // With none of these flags, no icon is shown.
            if (options.HasFlag(MessageBoxOptions.Information)) return MessageBoxImage.Information;
            if (options.HasFlag(MessageBoxOptions.Warning)) return MessageBoxImage.Warning;
            if (options.HasFlag(MessageBoxOptions.Question)) return MessageBoxImage.Question;
            if (options.HasFlag(MessageBoxOptions.Error)) return MessageBoxImage.Error;
            return MessageBoxImage.None;
        }

        private void RemoveOutlineVisibilityAttribute(AttributeTableBuilder builder)
        {
            // One attribute instance is shared by every entry below. It hides the property itself
            // and its duplicated child nodes in the outline view.
            var attribute = new ShowPropertyInOutlineViewAttribute
            {
                CurrentPropertyVisible = false,
                DuplicatedChildNodesVisible = false
            };

            builder.AddCustomAttributes(typeof(ScopeActivity), "Body", attribute);
            builder.AddCustomAttributes(typeof(OCRElementActivity), "OCREngine", attribute);
            builder.AddCustomAttributes(typeof(OCRTextExists), "OCREngine", attribute);
            builder.AddCustomAttributes(typeof(AnchorBase), "Action", attribute);
            builder.AddCustomAttributes(typeof(AnchorBase), "AnchorProvider", attribute);
            builder.AddCustomAttributes(typeof(AnchorContextAware), "AnchorProvider", attribute);
            builder.AddCustomAttributes(typeof(AnchorContextAware), "TargetProvider", attribute);
            builder.AddCustomAttributes(typeof(MonitorEvents), "Handler", attribute);
            builder.AddCustomAttributes(typeof(OCRTextExists), "OCREngine", attribute);
        }
    }
}
