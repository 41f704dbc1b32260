/*
 * Backs the designer card for a browser application scope. The user picks a browser tab, the
 * selected tab becomes a TargetApp stored on the model item, and its screenshot, Url and Selector
 * are shown as design properties. InitializeAsync resolves services and rebuilds the unmapped Tab
 * value from the stored TargetApp. The Tab rule then selects the tab, replaces TargetApp, stores
 * the screenshot, refreshes child scopes and sends telemetry. Url and Selector are mirrored both
 * ways between the design properties and the TargetApp model item. When the user-connection
 * feature is on, Orchestrator connections are loaded and ConnectionId and ConnectionName on the
 * model item follow the Connection property; when the Wingman flag is on, an activity-generation
 * action is added.
 */
using System;
using System.Activities;
using System.Activities.DesignViewModels;
using System.Activities.Presentation.Model;
using System.Activities.ViewModels;
using System.Activities.ViewModels.Interfaces;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Activities.RuntimeGovernance;
using UiPath.Shared.Activities;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.DataSources;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services;
using UiPath.UIAutomationNext.API;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Services.UserData;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.Studio.Activities.Api.OnlineServices;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities
{
    /// <summary>
    /// Design-time view model whose ModelItem holds an NApplicationCard, as the cast in
    /// OnGenerateActivities requires. Most of its state lives in the fields below and is filled by
    /// InitializeAsync.
    /// </summary>
    internal class ApplicationCardViewModel : BaseActivityViewModel
    {
        private IUIAutomationScopeProviderService _scopeProviderService;
        private IScreenshotService _screenshotStore;
        /// <summary>
        /// Backing store for TargetApp. Assign through the property so the model-item
        /// PropertyChanged handler is detached from the old value and attached to the new one.
        /// </summary>
        private TargetApp _targetApp;
        /// <summary>
        /// A single shared instance. InitConnectionEditMenuItem adds it to the Connection menu, and
        /// OnConnectionChanged shows it only while a connection is chosen.
        /// </summary>
        private readonly MenuItem _testConnectionMenuItem = new("TestConnection", UiPath_UIAutomationNext.PortableConnectionMenuTest);
        private ITargetAttachedDataService _targetAttachedDataService;
        /// <summary>
        /// Added to the TargetImage menu only when Wingman is active. UpdateAutoGenerationInfo
        /// enables it only while a tab is selected.
        /// </summary>
        private readonly MenuItem _generateMenuItem = new("GenerateActivities", UiPath_UIAutomationNext.PropertyAutoGenerationMessageTabSelected);
        /// <summary>
        /// Supplies the tab list for Tab. Its ExtraTab keeps the current or synthetic tab available
        /// even when that tab is not among the loaded browser tabs.
        /// </summary>
        private TabsDynamicDataSource _tabsDynamicDataSource;
        private UserConnectionDataSource _userConnectionDataSource;
        /// <summary>
        /// Holds the source of the newest pending screenshot save. StoreScreenshot cancels it so an
        /// older save cannot overwrite a newer image.
        /// </summary>
        private CancellationTokenSource _saveScreenshotCancellationTokenSource;
        private ISelectorService _selectorService;
        private IArgumentStringViewService _argumentStringViewService;
        private ICopyPasteRepairService _copyPasteRepairService;
        private IPlatformInfo _platformInfo;
        private IConnectionManagementService _connectionManagementService;
        private IWorkflowBuilderService _workflowBuilder;
        private IWebFeatureFlags _webFeatureFlags;
        private IUIAutomationClient _uiAutomationClient;
        private IWindowService _windowService;
        private IExtensionInstallerService _extensionInstallerService;
        private ITabSelection _appCardTabSelection;
        /// <summary>
        /// Last screenshot save task started. GetDefaultImageName returns it, even while it is
        /// still running, in preference to the widget value.
        /// </summary>
        private Task<string> _screenshotNameTask;
        private IWingmanIndicate _wingmanIndicate;
        private IDomainParserService _domainParserService;
        private IUIATelemetryService _telemetryService;
        private IDriverAsyncService _driverAsyncService;

        /// <summary>
        /// Chains to the main constructor with a platform initializer created from a null argument.
        /// </summary>
        public ApplicationCardViewModel(IDesignServices services)
            : this(services, PlatformInitializer.CreatePlatformInitializer(null))
        {
        }

        public ApplicationCardViewModel(IDesignServices services, IPlatformInitializer platformInitializer)
            : base(services, platformInitializer)
        {
        }

        /// <summary>
        /// TargetApp is not a design property. The setter writes through to the model item by way
        /// of UpdateState and keeps the Url and Selector listeners attached to the current
        /// TargetApp model item.
        /// </summary>
        private TargetApp TargetApp
        {
            get => _targetApp;
            set
            {
                // Detach while the model item still holds the old TargetApp; once UpdateState
                // stores the new value, the old item can no longer be reached to remove the
                // handler.
                if (_targetApp is not null)
                {
                    DisconnectForTargetAppModelItem();
                }
                _targetApp = value;
                OnPropertyChanged(nameof(TargetApp));
                // UpdateState stores the new value on the model item and refreshes the visibility
                // and values of the dependent properties.
                UpdateState(_targetApp);
                if (_targetApp is not null)
                {
                    // Listen to the newly stored model item so outside edits of its Url or
                    // Selector flow back into the design properties.
                    ConnectToTargetAppModelItem();
                }
            }
        }

        /// <summary>
        /// Not mapped to the activity, so SelectFromTargetApp rebuilds it from TargetApp on load.
        /// The autocomplete list comes from the tab data source registered in InitializeAsync.
        /// </summary>
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.IndicateInBrowserTab))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.IndicateInBrowserTabDescription))]
        [DesignProperty(IsPrincipal = true, Placeholder = nameof(UiPath_UIAutomationNext.PlaceholderWorkInTab), RowIdx = 0, ColumnIdx = 0)]
        [WidgetType("AutoComplete")]
        [NotMappedProperty]
        public DesignProperty<BrowserTabInfo> Tab { get; set; }

        /// <summary>
        /// Hidden until a TargetApp exists. It holds either an informative screenshot, an inline
        /// data URI or a saved screenshot name, and StoreScreenshot sets the widget mode to match.
        /// </summary>
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyTargetImage))]
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 1, ColumnIdx = 0)]
        [NotMappedProperty]
        [WidgetType("Image")]
        public DesignProperty<string> TargetImage { get; set; }

        /// <summary>
        /// Info text shown with the generate button only while Wingman is active and the body has
        /// no child target activities.
        /// </summary>
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 2)]
        [NotMappedProperty]
        public DesignProperty<string> AutoGenerationMessage { get; set; }


        /// <summary>
        /// Action button whose rule runs OnGenerateActivities. UpdateAutoGenerationInfo makes it
        /// read-only until a tab is selected.
        /// </summary>
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyGenerateActivities))]
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 3, ColumnIdx = 0)]
        [NotMappedProperty]
        [WidgetType("ActionButton")]
        public DesignProperty<object> GenerateActivitiesButton { get; set; }

        /// <summary>
        /// Unmapped copy of TargetApp.Url. Its rule writes edits into the TargetApp model item, and
        /// TargetAppModelItemOnPropertyChanged copies changes back.
        /// </summary>
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyBrowserUrl))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyBrowserUrlDescription))]
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 4, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> Url { get; set; }

        /// <summary>
        /// Holds the connection initialization warning. It is shown only while authentication is
        /// required.
        /// </summary>
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 5)]
        [NotMappedProperty]
        public DesignProperty<string> ConnectionsMessage { get; set; }

        /// <summary>
        /// Unlike Connection, this property is mapped. When the feature is off,
        /// InitializeUserConnection hides it, and a stored ConnectionId forces it to true in
        /// ConfigureConnections.
        /// </summary>
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PortableAuthorizationRequiredProperty))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PortableAuthorizationRequiredDescription))]
        [DesignProperty(IsPrincipal = true, IsRequired = false, IsVisible = true, RowIdx = 6, ColumnIdx = 0)]
        public DesignProperty<bool> IsAuthenticationRequired { get; set; }

        /// <summary>
        /// Not mapped; the choice is persisted only as the ConnectionId and ConnectionName values
        /// written by OnConnectionChanged.
        /// </summary>
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PortableConnectionProperty))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PortableConnectionDescription))]
        [DesignProperty(IsPrincipal = true, IsRequired = true, IsVisible = false, RowIdx = 6, ColumnIdx = 1)]
        [NotMappedProperty]
        [WidgetType("AutoComplete")]
        public DesignProperty<UserDataConnection> Connection { get; set; }

        /// <summary>
        /// Hidden generation settings. Its Url is applied once during initialization and then
        /// cleared; Prompt, ExpectedInputs and ExpectedOutputs are passed to the indicate call.
        /// </summary>
        [DesignProperty(IsVisible = false)]
        public DesignProperty<GenerationOptions> AutoGenerationOptions { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyOpen))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyOpenDescription))]
        [DefaultValue(null)]
        [DesignProperty(RowIdx = 0, ColumnIdx = 0)]
        public DesignInArgument<NAppOpenMode> OpenMode { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyClose))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyCloseDescription))]
        [DefaultValue(null)]
        [DesignProperty(RowIdx = 0, ColumnIdx = 1)]
        public DesignInArgument<NAppCloseMode> CloseMode { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyInteractionMode))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyInteractionModeDescription))]
        [DefaultValue(NInteractionMode.Background)]
        [DesignProperty(RowIdx = 1, ColumnIdx = 0)]
        public DesignProperty<NInteractionMode> InteractionMode { get; set; }

        /// <summary>
        /// The NullableBoolean widget with a null default lets the argument stay unset instead of
        /// being forced to true or false.
        /// </summary>
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyIsIncognito))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyIsIncognitoDescription))]
        [DefaultValue(null)]
        [WidgetType("NullableBoolean")]
        [DesignProperty(RowIdx = 2, ColumnIdx = 0)]
        public DesignInArgument<bool> IsIncognito { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyUserDataFolderMode))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyUserDataFolderModeDescription))]
        [DefaultValue(null)]
        [DesignProperty(RowIdx = 3, ColumnIdx = 0)]
        public DesignInArgument<BrowserUserDataFolderMode> UserDataFolderMode { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOptions))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyUserDataFolderPath))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyUserDataFolderPathDescription))]
        [DefaultValue(null)]
        [DesignProperty(RowIdx = 3, ColumnIdx = 1)]
        public DesignInArgument<string> UserDataFolderPath { get; set; }

        /// <summary>
        /// Read-only (see ConfigurePropertiesAsync) and hidden until a TargetApp exists; only tab
        /// selection or TargetApp changes set it.
        /// </summary>
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryTarget))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySelector))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 0, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> Selector { get; set; }

        /// <summary>
        /// The order matters: services are resolved first, then TargetApp is assigned, which runs
        /// UpdateState and attaches listeners, and only then is Tab rebuilt and wired to its data
        /// source.
        /// </summary>
        protected override async ValueTask InitializeAsync()
        {
            await base.InitializeAsync();
            // Loads Orchestrator connections before the other services are resolved; it only needs
            // Resolver and the feature switch.
            await InitializeUserConnection();
            _driverAsyncService = Resolver.Get<IDriverAsyncService>();
            _appCardTabSelection = Resolver.Get<ITabSelection>();
            _scopeProviderService = Resolver.Get<IUIAutomationScopeProviderService>();
            _screenshotStore = Resolver.Get<IScreenshotService>();
            _targetAttachedDataService = Resolver.Get<ITargetAttachedDataService>();
            _platformInfo = Resolver.Get<IPlatformInfo>();
            _selectorService = Resolver.Get<ISelectorService>();
            _argumentStringViewService = Resolver.Get<IArgumentStringViewService>();
            _copyPasteRepairService = Resolver.Get<ICopyPasteRepairService>();
            _connectionManagementService = Resolver.Get<IConnectionManagementService>();
            _telemetryService = Resolver.Get<IUIATelemetryService>();
            _domainParserService = Resolver.Get<IDomainParserService>();
            _webFeatureFlags = Resolver.Get<IWebFeatureFlags>();
            _uiAutomationClient = Resolver.Get<IUIAutomationClient>();
            _windowService = Resolver.Get<IWindowService>();
            _extensionInstallerService = Resolver.Get<IExtensionInstallerService>();
            // The tab data source needs the browser tabs service and platform info; its
            // NoBrowserTabsLoaded event drives the Chrome guidance dialogs.
            _tabsDynamicDataSource = new(Resolver.Get<IBrowserTabsService>(), _platformInfo);
            _tabsDynamicDataSource.NoBrowserTabsLoaded += TabsDynamicDataSourceNoBrowserTabsLoaded;
            // Goes through the property setter, so the stored value is written back by UpdateState
            // and its change listener is attached.
            TargetApp = ModelItem.GetValue<TargetApp>(nameof(TargetApp));
            // Tab is unmapped, so its value is rebuilt from the stored TargetApp, falling back to
            // ExtraTab when there is none.
            SelectFromTargetApp();
            Tab.SupportsDynamicDataSourceQuery = true;
            Tab.RegisterService<IDynamicDataSourceBuilder>(_tabsDynamicDataSource);
            Tab.Widget.Metadata.Add("ShowDescription", "True");
            _copyPasteRepairService.EnsureUniqueAppCardScopeGuid(ModelItem);

            Logger.Debug?.Write($"IsWingmanEnabled={_webFeatureFlags?.IsWingmanEnabled}");

            // Generation features are set up only when the flag is true and the workflow builder
            // lookup did not throw.
            if (_webFeatureFlags?.IsWingmanEnabled == true
                && TryGetWorkflowBuilder(out _workflowBuilder))
            {
                Logger.Info?.Write($"AutoGenerationOptions Prompt=" + this.AutoGenerationOptions.Value?.Prompt + " Url=" + this.AutoGenerationOptions.Value?.Url);
                if (!string.IsNullOrWhiteSpace(this.AutoGenerationOptions.Value?.Url))
                {
                    this.Url.Value = this.AutoGenerationOptions.Value.Url;
                    OnTargetPropUpdated(target => target.SetValue(nameof(TargetApp.Url), Url.Value));
                    this.AutoGenerationOptions.Value.Url = null;
                }

                // The image-name delegate is read lazily, so the indicator sees the screenshot
                // that is current at the time of indication.
                _wingmanIndicate = new WingmanIndicate(this, _workflowBuilder, Resolver, () => GetDefaultImageName());
                _generateMenuItem.Clicked = _ => OnGenerateActivities();
                // The icon bytes are read as UTF-8 SVG text, and line endings are removed so the
                // markup stays on a single line.
                _generateMenuItem.SvgIcon = System.Text.Encoding.UTF8.GetString(Icons.ImageWidgetIndicate).ReplaceLineEndings(string.Empty);
                TargetImage.AddMenuAction(_generateMenuItem);
                UpdateAutoGenerationInfo();
                // Any change to the body's activity list re-evaluates the generation button and
                // message; Dispatcher.Invoke runs the update on the dispatcher thread.
                this.GetBodySequenceActivities().CollectionChanged += (_, _) => Dispatcher.Invoke(UpdateAutoGenerationInfo);
            }
        }

        /// <summary>
        /// The Wingman indicator exists only when Wingman was set up during initialization, hence
        /// the null-conditional call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _wingmanIndicate?.Dispose();
        }

        /// <summary>
        /// Runs when the tab list came back empty, and only on desktop, with a UI automation
        /// client, while this card is selected. It picks one of three messages: Chrome is not open,
        /// the Chrome extension needs installing, or a generic warning with the documentation link.
        /// </summary>
        private async void TabsDynamicDataSourceNoBrowserTabsLoaded(object sender, EventArgs e)
        {
            if (_platformInfo.IsBrowser || _uiAutomationClient == null || ModelItem.IsSelected() == false)
            {
                return;
            }

            if (!await IsChromeOpenedAsync())
            {
                await _windowService.ShowInfoAsync(UiPath_UIAutomationNext.OnlyChromeIsSupported, UiPath_UIAutomationNext.OpenChrome);
            }
            else if (await IsExtensionRequiredAsync())
            {
                // Message settings are built from a FailedToInitialize status for the Chrome
                // extension; only a Yes answer starts the installation.
                var messageSettings = new NodeValidationStatus() { Error = NodeValidationError.FailedToInitialize, ExtensionToInstall = ExtensionType.Chrome }.GetExtensionMessageSettings(false);
                var result = await _windowService.ShowAsync(messageSettings);
                if (result == MessageBoxResult.Yes)
                {
                    _extensionInstallerService?.InstallExtension(ExtensionType.Chrome);
                }
            }
            else
            {
                await _windowService.ShowWarningAsync(string.Format(UiPath_UIAutomationNext.ChromeTabsNotLoadedDescription, UiPath.UIAutomationNext.Extensions.ExtensionTypeExtensions.GetDocumentationLink(ExtensionType.Chrome)), UiPath_UIAutomationNext.ChromeTabsNotLoaded);
            }
        }

        /// <summary>
        /// When the feature is off, both connection properties are hidden and nothing is loaded. If
        /// loading throws before the data source is assigned, the field stays null, and
        /// ConfigureConnections then makes Connection read-only.
        /// </summary>
        private async Task InitializeUserConnection()
        {
            if (!Features.EnableUserConnection)
            {
                this.IsAuthenticationRequired.IsVisible = false;
                this.Connection.IsVisible = false;
                return;
            }

            var orchestratorConfiguration = this.Resolver.Get<IOrchestratorConfiguration>();
            try
            {
                _userConnectionDataSource = await GetUserConnectionDataSource(orchestratorConfiguration);
                _userConnectionDataSource.ExtraConnection = GetConnectionValue(_userConnectionDataSource);
            }
            catch (UiAutomationException ex)
            {
                ex.Trace(TraceEventType.Error);
                ShowConnectionsWarning(ex.Message);
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                ShowConnectionsWarning(UiPath_UIAutomationNext.OrchestratorConnectionInitializationFailed);
            }
        }

        /// <summary>
        /// The message is always stored but shown only while authentication is required;
        /// OnAuthRequiredChanged re-evaluates its visibility later.
        /// </summary>
        private void ShowConnectionsWarning(string warningMessage)
        {
            ConnectionsMessage.Value = warningMessage;
            ConnectionsMessage.IsVisible = IsAuthenticationRequired.Value;
        }

        protected override async ValueTask ConfigureRulesAsync()
        {
            await base.ConfigureRulesAsync();
            RegisterRuleForProperty(Tab, OnTabSelectedAsync);
            // Selector and Url edits are pushed into the TargetApp model item;
            // TargetAppModelItemOnPropertyChanged carries changes the other way.
            RegisterRuleForProperty(Selector, () => OnTargetPropUpdated(target => target.SetValue(nameof(TargetApp.Selector), Selector.Value)));
            RegisterRuleForProperty(Url, () => OnTargetPropUpdated(target => target.SetValue(nameof(TargetApp.Url), Url.Value)));
            RegisterRuleForProperty(GenerateActivitiesButton, OnGenerateActivities);
            // Connection rules are registered only with the feature on, matching
            // InitializeUserConnection, which hides both properties otherwise.
            if (Features.EnableUserConnection)
            {
                RegisterRuleForProperty(IsAuthenticationRequired, OnAuthRequiredChanged);
                RegisterRuleForProperty(Connection, OnConnectionChanged);
            }
        }

        protected override async ValueTask ConfigurePropertiesAsync()
        {
            await base.ConfigurePropertiesAsync();
            Selector.IsReadOnly = true;
            Timeout.Placeholder = this.GetPlaceholder<double>("Generic", "Timeout", PlaceholderFormatHint.Seconds);
            // Each SetupDataSource call limits the drop-down to the listed values; the
            // placeholders come from per-card defaults looked up by name.
            OpenMode.SetupDataSource(NAppOpenMode.Attach, NAppOpenMode.Focus, NAppOpenMode.UseExisting);
            OpenMode.Placeholder = this.GetPlaceholder<NAppOpenMode>("ApplicationCard", nameof(OpenMode));
            CloseMode.SetupDataSource(NAppCloseMode.Never, NAppCloseMode.Always, NAppCloseMode.IfOpenedByActivity);
            CloseMode.Placeholder = this.GetPlaceholder<NAppCloseMode>("ApplicationCard", nameof(CloseMode));
            InteractionMode.SetupDataSource(NInteractionMode.Background, NInteractionMode.Simulate);
            UserDataFolderMode.Placeholder = this.GetPlaceholder<BrowserUserDataFolderMode>("ApplicationCard", nameof(UserDataFolderMode));
            ConnectionsMessage.Widget = new TextBlockWidget { Multiline = true, Level = "warning" };
            AutoGenerationMessage.Widget = new TextBlockWidget { Level = "info" };
            // Connections are configured here, after InitializeUserConnection has tried to load
            // the data source.
            if (Features.EnableUserConnection)
            {
                await ConfigureConnections();
            }
        }

        /// <summary>
        /// Does nothing unless Wingman is active. For example, with a tab set and no child target
        /// activities, the button is visible and editable and the message reads the tab-selected
        /// text. Once a child exists, both the button and the message are hidden.
        /// </summary>
        private void UpdateAutoGenerationInfo()
        {
            if (_webFeatureFlags?.IsWingmanEnabled != true || _workflowBuilder is null)
            {
                return;
            }

            _generateMenuItem.IsEnabled = Tab.HasValue;
            var showInfo = !HasChildUiaActivities();
            GenerateActivitiesButton.IsVisible = showInfo;
            GenerateActivitiesButton.IsReadOnly = !Tab.HasValue;
            AutoGenerationMessage.IsVisible = showInfo;
            AutoGenerationMessage.Value = Tab.HasValue
                ? UiPath_UIAutomationNext.PropertyAutoGenerationMessageTabSelected
                : UiPath_UIAutomationNext.PropertyAutoGenerationMessageNoTab;
        }

        /// <summary>
        /// True when any child model item has a type assignable to TargetBase.
        /// </summary>
        private bool HasChildUiaActivities() => this.ModelItem.GetChildren(m => m.ItemType.IsAssignableTo(typeof(TargetBase))).Any();

        /// <summary>
        /// Walks Body, then Handler, then Activities, and casts the result. The card's body must
        /// have that shape or the chain or the cast fails.
        /// </summary>
        private ModelItemCollection GetBodySequenceActivities() => (ModelItemCollection)this.ModelItem.Properties["Body"].Value.Properties["Handler"].Value.Properties["Activities"].Value;

        internal ModelItemCollection GetCollection() => GetBodySequenceActivities();

        /// <summary>
        /// Returns at once and runs generation in the background without awaiting it; failures are
        /// only logged. It needs a tab with an Id and a TargetApp, and the design target app is
        /// built before Task.Run because it reads the model item.
        /// </summary>
        public Task OnGenerateActivities()
        {
            if (Tab?.Value?.Id is null || TargetApp is null)
            {
                return Task.CompletedTask;
            }
            var targetApp = TargetApp.ToDesignTargetApp((NApplicationCard)ModelItem.GetCurrentValue(), ModelItem.GetVariablesProvider());

            Task.Run(async () =>
            {
                try
                {
                    this.Logger.Debug?.Write($"Generating activities in tab '{targetApp.Title}'");
                    var generationOptions = this.AutoGenerationOptions.Value;
                    await this._wingmanIndicate.Indicate(targetApp, generationOptions?.Prompt, generationOptions?.ExpectedInputs, generationOptions?.ExpectedOutputs);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }).DoNotAwait();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Priority order: the last save task, then null when the image widget is in placeholder
        /// mode, then the current TargetImage value.
        /// </summary>
        private Task<string> GetDefaultImageName()
        {
            if (this._screenshotNameTask is not null)
            {
                return this._screenshotNameTask;
            }
            if (this.TargetImage.Widget.Metadata["Mode"] == nameof(ImageWidget.Mode.placeholder).ToLower())
            {
                return Task.FromResult<string>(null);
            }
            return Task.FromResult(this.TargetImage.Value);
        }

        /// <summary>
        /// Returns true whenever the lookup does not throw, even if the service returned is null;
        /// UpdateAutoGenerationInfo checks for null separately.
        /// </summary>
        private bool TryGetWorkflowBuilder(out IWorkflowBuilderService builderService)
        {
            builderService = null;
            try
            {
                builderService = Services.GetService<IWorkflowBuilderService>();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Skipped while there is no TargetApp. The callback receives the TargetApp model item,
        /// which the null-conditional lookup can make null.
        /// </summary>
        private void OnTargetPropUpdated(Action<ModelItem> callback)
        {
            if (callback is null || TargetApp is null)
            {
                return;
            }
            Logger.Debug?.Write("Updating target app...");
            callback(ModelItem.Properties["TargetApp"]?.Value);
        }

        /// <summary>
        /// Stores the app on the model item first. The display name comes from the current Tab
        /// title, for example "Inbox" gives the UseBrowser resource text, a colon, a space and
        /// "Inbox"; SelectFromTargetApp strips that same prefix.
        /// </summary>
        private void UpdateState(TargetApp newTargetApp)
        {
            ModelItem.SetValue(nameof(TargetApp), newTargetApp);
            if (!string.IsNullOrEmpty(Tab.Value?.Title))
            {
                var displayName = $"{UiPath_UIAutomationNext.UseBrowser}: {Tab.Value?.Title}";
                DisplayName.Value = displayName;
                ModelItem.SetValue(nameof(DisplayName), displayName);
            }

            // Url, Selector and the image are shown only when a TargetApp exists, and clearing it
            // clears their values.
            Url.Value = newTargetApp?.Url;
            Url.IsVisible = newTargetApp != null;
            Selector.Value = newTargetApp?.Selector;
            Selector.IsVisible = newTargetApp != null;
            TargetImage.IsVisible = newTargetApp != null;
            TargetImage.Value = newTargetApp?.InformativeScreenshot;
            if (Features.EnableUserConnection)
            {
                IsAuthenticationRequired.IsVisible = newTargetApp != null;
                // Clearing the TargetApp forces authentication off, while a non-null app keeps the
                // current choice.
                IsAuthenticationRequired.Value = newTargetApp != null && IsAuthenticationRequired.Value;
            }

        }

        /// <summary>
        /// Rule for Tab. It validates the chosen tab against the loaded list, selects it, then
        /// replaces TargetApp, the screenshot, child scope names, ExtraTab and the attached app,
        /// and finally sends telemetry.
        /// </summary>
        private async Task OnTabSelectedAsync()
        {
            var tabInfo = Tab.Value;

            try
            {
                UpdateAutoGenerationInfo();
                var tab = _tabsDynamicDataSource.GetTabFromId(tabInfo?.Id);

                // A tab missing from the loaded list, such as the synthetic tab built by
                // SelectFromTargetApp, restores Tab from the stored TargetApp instead of selecting
                // anything.
                if (tab is null)
                {
                    Logger.Debug?.Write("Invalid tab selected: " + tabInfo?.Title);
                    SelectFromTargetApp();
                    return;
                }

                // A null selection also reverts Tab to the stored TargetApp.
                var selectedApp = await _appCardTabSelection.SelectTab(tabInfo, false);

                if (selectedApp is null)
                {
                    SelectFromTargetApp();
                    return;
                }

                // TargetApp must be replaced before StoreScreenshot, because that method writes
                // InformativeScreenshot on the current TargetApp.
                TargetApp = selectedApp.ToTargetApp();
                StoreScreenshot(selectedApp.ScreenshotBase64, selectedApp.InformativeScreenshot);
                UpdateChildrenScopeDisplayName(ToScopeDesignInfo(tabInfo?.Title));
                // Keeps the chosen tab in the autocomplete list even after the browser's tab list
                // changes.
                _tabsDynamicDataSource.ExtraTab = tabInfo;
                _targetAttachedDataService.SetAttachedApp(ModelItem.GetCurrentValue() as IApplicationCard, null);
                await SendIndicateTabTelemetry(tab.Node, selectedApp);
            }
            catch (Exception ex)
            {
                Logger.Error?.Write(ex.ToString());
                // Logged and rethrown so the rule's caller still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// First cancels any pending save. An informative screenshot is shown as external; no
        /// screenshot clears both the image and TargetApp.InformativeScreenshot; otherwise the
        /// image is shown at once as an inline PNG data URI and a background save later replaces it
        /// with the saved name.
        /// </summary>
        private void StoreScreenshot(string screenshotBase64, string informativeScreenshot)
        {
            _saveScreenshotCancellationTokenSource?.Cancel();

            if (informativeScreenshot != null)
            {
                TargetImage.Value = informativeScreenshot;
                TargetImage.Widget = ImageWidget.External;
                return;
            }

            if (screenshotBase64 == null)
            {
                TargetImage.Value = null;
                this.TargetApp.InformativeScreenshot = null;
                return;
            }
            TargetImage.Value = "data:image/png;base64," + screenshotBase64;
            TargetImage.Widget = ImageWidget.Inline;
            Logger.Debug?.Write("Updated image inline...");



            this.SaveScreenshotAsync(screenshotBase64).DoNotAwait();
        }

        /// <summary>
        /// Each call publishes its own token source, so a newer StoreScreenshot call cancels only
        /// this save. The finally block clears the field only while it still holds this save's
        /// source, so a newer save stays cancellable.
        /// </summary>
        private async Task SaveScreenshotAsync(string screenshot)
        {
            using var cancellationSource = new CancellationTokenSource();
            _saveScreenshotCancellationTokenSource = cancellationSource;
            try
            {
                var token = cancellationSource.Token;
                await Task.Run(async () =>
                {
                    try
                    {
                        // Stored before awaiting so GetDefaultImageName can hand out the pending
                        // save while it runs.
                        _screenshotNameTask = _screenshotStore.SaveScreenshotAsync(screenshot);
                        var screenshotName = await _screenshotNameTask;
                        Logger.Debug?.Write("Saved screenshot " + screenshotName);
                        // The result is applied on the dispatcher thread, and the cancellation
                        // check there lets a newer StoreScreenshot call win over this late result.
                        Dispatcher.Invoke(() =>
                        {
                            if (token.IsCancellationRequested)
                            {
                                Logger.Debug?.Write("Discarded screenshot " + screenshotName);
                                return;
                            }
                            TargetApp.InformativeScreenshot = screenshotName;
                            TargetImage.Value = screenshotName;
                            TargetImage.Widget = ImageWidget.External;
                            Logger.Debug?.Write("Updated image external " + screenshotName);
                        });
                    }
                    catch (Exception ex)
                    {
                        // Save failures are traced only; the inline image stays in place.
                        ex.Trace(TraceEventType.Error);
                    }
                }, token);
            }
            finally
            {
                Interlocked.CompareExchange(ref _saveScreenshotCancellationTokenSource, null, cancellationSource);
            }
        }

        /// <summary>
        /// Applies all changes in one editing scope. Every child target's view refreshes its scope
        /// selection, but only views that list this card's ScopeGuid receive the new design info.
        /// With no argument, the design info comes from the scope provider.
        /// </summary>
        private void UpdateChildrenScopeDisplayName(IUIAutomationScopeDesignInfo designInfo = null)
        {
            designInfo ??= _scopeProviderService.ToDesignInfo(ModelItem);
            var scopeGuid = ModelItem.GetValue<string>("ScopeGuid");
            using var editingScope = ModelItem.BeginEdit();
            ModelItem.GetChildren(_ => true).ForEach(m =>
            {
                if (m.GetCurrentValue() is not TargetBase target)
                {
                    return;
                }

                if (target.GetAssociatedView() is not TargetActivityViewModel targetView)
                {
                    return;
                }

                if (targetView.CurrentScopes?.Any(s => s.ScopeGuid == scopeGuid) == true)
                {
                    targetView.AttachedScopeInfoUpdated(designInfo);
                }

                targetView.UpdateScopeSelection(Dispatcher);
            });
            editingScope.Complete();
        }

        /// <summary>
        /// The tab title is formatted as a scope display name before being handed to child targets.
        /// </summary>
        private IUIAutomationScopeDesignInfo ToScopeDesignInfo(string displayName)
        {
            var designInfo = _scopeProviderService.ToDesignInfo(ModelItem);
            designInfo.DisplayName = ITargetAppExtensions.GetDisplayNameAsScope(null, displayName);
            return designInfo;
        }

        /// <summary>
        /// Rebuilds Tab from the stored app through a title fallback chain: the TargetApp title,
        /// the title from the selector, the display name minus the UseBrowser prefix, the Url
        /// argument value, and finally the UseBrowser text. For example, with no title and
        /// "UseBrowser: Inbox" as display name, it yields "Inbox".
        /// </summary>
        private void SelectFromTargetApp()
        {
            if (TargetApp is null)
            {
                // Without a TargetApp, Tab falls back to ExtraTab, which may itself be null.
                Tab.Value = _tabsDynamicDataSource.ExtraTab;
                return;
            }

            string title = TargetApp.Title;

            if (string.IsNullOrWhiteSpace(title))
            {
                title = _selectorService.GetTitle(_argumentStringViewService.ArgumentToStringView(TargetApp.Selector));
            }

            if (string.IsNullOrWhiteSpace(title))
            {
                title = ModelItem.GetDisplayName().Replace($"{UiPath_UIAutomationNext.UseBrowser}: ", string.Empty);
            }

            if (string.IsNullOrWhiteSpace(title))
            {
                title = TargetApp.Url?.GetInArgumentValue() ?? UiPath_UIAutomationNext.UseBrowser;
            }

            // The synthetic tab is also set as ExtraTab so it appears in the autocomplete list.
            var tab = new BrowserTabInfo(title, null);
            _tabsDynamicDataSource.ExtraTab = tab;
            Tab.Value = tab;
        }

        /// <summary>
        /// Attaches to whatever model item currently sits under "TargetApp"; the TargetApp setter
        /// calls this after UpdateState has stored the new value.
        /// </summary>
        private void ConnectToTargetAppModelItem()
        {
            var targetAppModelItem = ModelItem.Properties["TargetApp"]?.Value;
            if (targetAppModelItem is not null)
            {
                targetAppModelItem.PropertyChanged += TargetAppModelItemOnPropertyChanged;
            }
        }

        private void DisconnectForTargetAppModelItem()
        {
            var targetAppModelItem = ModelItem.Properties["TargetApp"]?.Value;
            if (targetAppModelItem is not null)
            {
                targetAppModelItem.PropertyChanged -= TargetAppModelItemOnPropertyChanged;
            }
        }

        /// <summary>
        /// Only Url and Selector changes are mirrored; other property changes on the TargetApp
        /// model item are ignored.
        /// </summary>
        private void TargetAppModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(TargetApp.Url):
                    Url.Value = TargetApp.Url;
                    break;
                case nameof(TargetApp.Selector):
                    Selector.Value = TargetApp.Selector;
                    break;
            }
        }

        /// <summary>
        /// Connection starts visible only when authentication is required. Without a loaded data
        /// source it becomes read-only and no menus are added.
        /// </summary>
        private async Task ConfigureConnections()
        {
            Connection.IsVisible = IsAuthenticationRequired.Value;

            if (_userConnectionDataSource == null)
            {
                Connection.IsReadOnly = true;
                return;
            }

            // A stored ConnectionId forces authentication on and never turns it off; for example,
            // a stored id "abc" with the flag false sets it to true.
            IsAuthenticationRequired.Value |= TryGetConnectionId(out string connectionId);

            Connection.RegisterService<IDynamicDataSourceBuilder>(_userConnectionDataSource);
            Connection.Value = _userConnectionDataSource.ExtraConnection;
            Connection.SupportsDynamicDataSourceQuery = true;

            // A stored id that matches no loaded connection runs OnConnectionChanged with a null
            // Connection, which clears ConnectionId and ConnectionName on the model item.
            if (!string.IsNullOrEmpty(connectionId) && Connection.Value == null)
            {

                OnConnectionChanged();
            }

            await ConfigureConnectionMenus();
        }

        /// <summary>
        /// Persists the choice as a literal InArgument id plus a name; a null connection clears
        /// both. The Test menu item is shown only while a connection is chosen.
        /// </summary>
        private void OnConnectionChanged()
        {
            _testConnectionMenuItem.IsVisible = Connection.Value != null;
            var connectionIdValue = Connection.Value != null ? new InArgument<string>(Connection.Value.Id) : null;
            ModelItem.SetValue("ConnectionId", connectionIdValue);
            ModelItem.SetValue("ConnectionName", Connection.Value?.Name);
        }

        /// <summary>
        /// Turning authentication on restores the connection from the stored id, and turning it off
        /// clears Connection. The user data folder options are hidden while authentication is
        /// required, and the change is sent as telemetry.
        /// </summary>
        private void OnAuthRequiredChanged()
        {
            var isAuthRequired = IsAuthenticationRequired.Value;
            Connection.IsVisible = isAuthRequired;
            Connection.Value = isAuthRequired ? GetConnectionValue(_userConnectionDataSource) : null;
            UserDataFolderMode.IsVisible = !isAuthRequired;
            UserDataFolderPath.IsVisible = !isAuthRequired;
            ConnectionsMessage.IsVisible = ConnectionsMessage.HasValue && IsAuthenticationRequired.Value;
            SendAuthChangedTelemetry(IsAuthenticationRequired.Value);
        }

        /// <summary>
        /// The connection list is refreshed once, without cancellation, before the data source is
        /// returned.
        /// </summary>
        private async Task<UserConnectionDataSource> GetUserConnectionDataSource(IOrchestratorConfiguration orchestratorConfiguration)
        {
            UserConnectionDataSource dataSource = new(orchestratorConfiguration, Resolver.Get<IUserDataConnectionServiceFactory>());
            await dataSource.RefreshConnectionsAsync(true, CancellationToken.None);
            return dataSource;
        }

        /// <summary>
        /// Null when no id is stored, when the id is blank, or when there is no data source.
        /// </summary>
        private UserDataConnection GetConnectionValue(UserConnectionDataSource userConnectionDataSource)
        {
            if (!TryGetConnectionId(out var connectionId))
            {
                return null;
            }

            return string.IsNullOrWhiteSpace(connectionId) ? null : userConnectionDataSource?.GetConnection(connectionId);
        }

        private void InitConnectionEditMenuItem()
        {
            _testConnectionMenuItem.Clicked = OnTestClicked;
            _testConnectionMenuItem.IsVisible = Connection.Value != null;
            Connection.AddMenuAction(_testConnectionMenuItem);
        }

        private void InitConnectionAddMenuItem() =>
            Connection.AddMenuAction(new MenuItem(
                "AddConnection",
                UiPath_UIAutomationNext.PortableConnectionMenuAdd) { Clicked = OnAddClicked });

        /// <summary>
        /// Needs a user folder id and the stored connection's metadata, otherwise it stops
        /// silently. Telemetry records an edit that counts as finished when the returned URL is not
        /// blank.
        /// </summary>
        private async Task OnTestClicked(MenuItem menu)
        {
            var folderId = await _userConnectionDataSource.GetUserFolderIdAsync();
            if (!folderId.HasValue)
            {
                return;
            }

            var connection = await _userConnectionDataSource.UserConnectionService.ReadConnectionMetadata(Connection.Value.Id, CancellationToken.None);
            if (connection == null)
            {
                return;
            }
            string urlValue = Url.Value?.GetInArgumentValue();
            string connectionUrl = await _connectionManagementService.StartAsync(folderId.Value, connection.Url, connection.AssetName);
            SendConnectionTelemetry(urlValue, connection.Url, false, !string.IsNullOrWhiteSpace(connectionUrl));
        }

        /// <summary>
        /// Starts connection creation with the card's URL. A blank returned id is reported as
        /// unfinished. Otherwise the list is refreshed so the new connection can be found and
        /// selected.
        /// </summary>
        private async Task OnAddClicked(MenuItem menu)
        {
            var folderId = await _userConnectionDataSource.GetUserFolderIdAsync();
            if (!folderId.HasValue)
            {
                return;
            }
            string urlValue = Url.Value?.GetInArgumentValue();
            string connectionId = await _connectionManagementService.StartAsync(folderId.Value, urlValue);
            if (string.IsNullOrWhiteSpace(connectionId))
            {
                SendConnectionTelemetry(urlValue, null, true, false);
                return;
            }

            SendConnectionTelemetry(urlValue, urlValue, true, true);
            await _userConnectionDataSource.RefreshConnectionsAsync(true, CancellationToken.None);
            this.Connection.Value = _userConnectionDataSource.GetConnection(connectionId);
        }

        /// <summary>
        /// Connection menus are not added in the RemoteDesigner or Integration environments.
        /// </summary>
        private Task ConfigureConnectionMenus()
        {
            if (_platformInfo.DesignEnvironment == DesignEnvironment.RemoteDesigner ||
                _platformInfo.DesignEnvironment == DesignEnvironment.Integration)
            {
                return Task.CompletedTask;
            }

            InitConnectionAddMenuItem();
            InitConnectionEditMenuItem();

            return Task.CompletedTask;
        }

        /// <summary>
        /// True only when the ConnectionId argument can be read and is not empty.
        /// </summary>
        private bool TryGetConnectionId(out string connectionId)
            => ModelItem.TryGetInArgumentValue("ConnectionId", out connectionId) && !string.IsNullOrEmpty(connectionId);

        /// <summary>
        /// Looks for any chrome.exe window; a non-empty serialized node counts as Chrome being
        /// open.
        /// </summary>
        private async Task<bool> IsChromeOpenedAsync()
        {
            var result = await this._uiAutomationClient.FindBySelectorAsync(new FindBySelectorRequest { Selector = "<wnd app='chrome.exe' />" });
            return string.IsNullOrEmpty(result?.SerializedNodeData) == false;
        }

        /// <summary>
        /// No installer service means the extension is treated as required. A null answer or an
        /// installed extension means it is not required, and only a false answer means it is.
        /// </summary>
        private async Task<bool> IsExtensionRequiredAsync()
        {
            if (_extensionInstallerService == null)
            {
                return true;
            }

            bool? result = await _extensionInstallerService.IsExtensionInstalled(ExtensionType.Chrome);

            if (result == null || result == true)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// When the driver returns no telemetry data, the browser type and the app title are used
        /// instead. Only the domain of the app URL is sent.
        /// </summary>
        internal async Task SendIndicateTabTelemetry(IUiNodeX nodeX, ITargetApp targetApp)
        {
            if (targetApp is null)
            {
                return;
            }
            UiNodeTelemetryData driverType = await _driverAsyncService.GetTelemetryDataAsync(nodeX) ?? new UiNodeTelemetryData($"{InitializationService.BrowserType}", targetApp?.Title, $"{InitializationService.BrowserType}; Extension");
            _telemetryService.TrackEvent(new IndicateCardEvent(true, GetDomain(targetApp.Url), driverType));
        }

        internal void SendAuthChangedTelemetry(bool required)
        {
            _telemetryService.TrackEvent(new IsAuthRequiredConfigurationEvent() { Required = required });
        }

        /// <summary>
        /// Only domains are sent. The connection URL falls back to the card URL, and IsEdit is the
        /// inverse of isNew.
        /// </summary>
        internal void SendConnectionTelemetry(string appCardUrl, string connectionUrl, bool isNew, bool finished)
        {
            ConnectionConfigurationEvent telemetryEvent = new()
            {
                AppCardUrl = GetDomain(appCardUrl),
                ConnectionUrl = GetDomain(connectionUrl ?? appCardUrl),
                Finished = finished,
                IsEdit = !isNew
            };
            _telemetryService.TrackEvent(telemetryEvent);
        }

        /// <summary>
        /// Reduces a URL to its registrable domain, or to a local-file form, before it goes into
        /// telemetry.
        /// </summary>
        internal string GetDomain(string url)
        {
            return _domainParserService.GetRegistrableDomainOrLocalFile(url);
        }
    }
}
