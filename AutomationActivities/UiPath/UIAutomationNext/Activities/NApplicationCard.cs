/*
 * Opens or attaches to a desktop application or browser window, runs a child body with that window
 * as its scope, then closes or restores the window. ExecuteAsync calls OpenOrAttach, and
 * OpenOrAttach calls GetRuntimeData. GetRuntimeData finds the main window from InUiElement or by
 * searching with TargetApp, adjusts the interaction mode, resizes the window and builds an
 * ApplicationCardRuntimeData. That data is kept per activity instance and pushed onto a list
 * shared with child activities through an execution property. Completion or fault runs Cleanup,
 * which closes the window, re-enables persistence and pops the list. Nested activities look up the
 * current card through GetSessionData.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Core;
using UiPath.UIAutomationCore.Contracts;
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.SyncObjects;
using UiPath.UIAutomationNext.Activities.TelemetryActivities;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Orchestrator.Rest;
using UiPath.UIAutomationNext.PropertySettings;
using UiPath.UIAutomationNext.Services.UserData;
using UiPath.Shared.Extensions;
using UiPath.Activities.Contracts;
using UiPath.Shared.Activities;
using System.Runtime.ExceptionServices;
using System.Activities;
using System.Activities.Hosting;
using System.Activities.Statements;
using System.ComponentModel;
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;
using UiPath.Shared.ObjectLibrary;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;
using Image = UiPath.Core.Image;
using ActivityData = UiPath.UIAutomationNext.Models.ActivityActions.ActivityData;
using OrchestratorRestContext = UiPath.UIAutomationNext.Orchestrator.Rest.OrchestratorContext;
using UiPath.OCR.Contracts.Activities;
using UiPath.UIAutomationNext.Contracts.ActivityActions;


namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// ExecuteAsync does the asynchronous open or attach and returns ExecuteBody, which needs a
    /// NativeActivityContext to schedule children. IsContinuableException narrows which failures
    /// ContinueOnError may turn into a continue.
    /// </summary>
    [LocalizedActivityCategory]
    [BrowsableAttribute(false)]
    [LocalizedDisplayName(nameof(Resources.ActivityNameApplicationCard))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionApplicationCard))]
    [SyncObjectsMetadataAttribute(typeof(SyncTargetAppMetadataProvider))]
    public class NApplicationCard : ContinuableAsyncNativeActivity, IHasObjectReferences, IHasSyncObjects, IScopeActivityCore, IApplicationCard, IUIAutomationScopeIdentifier
    {
        /// <summary>
        /// Activity names and dictionary keys written by LogAuditInfo. Desktop targets log the
        /// executable and arguments pair; browser targets log the browser type and URL pair.
        /// </summary>
        private const string AuditActivityNameDesktop = "Use Application";
        private const string AuditAppExecutableFieldName = "applicationExe";
        private const string AuditAppArgumentsFieldName = "applicationArguments";
        private const string AuditActivityNameBrowser = "Use Browser";
        private const string AuditTargetUrlFieldName = "targetUrl";
        private const string AuditBrowserTypeFieldName = "browserType";
        /// <summary>
        /// Implementation variable registered in CacheMetadata. DisablePersistence and
        /// RestorePersistence toggle it, so persistence is held off from the start of OpenOrAttach
        /// until Cleanup.
        /// </summary>
        private readonly Variable<NoPersistHandle> _noPersistHandle = new();
        
        /// <summary>
        /// Name of the execution property holding the list of open card runtime data. It is also
        /// the name of the Body delegate argument, so children receive that same list.
        /// </summary>
        internal const string ContextItemName = "WSSessionData";
        /// <summary>
        /// Execution property read by GetUIAContext; its value is copied into each runtime data as
        /// ExistingUIAContext.
        /// </summary>
        internal const string UiaContextItemName = "ContextTarget";
        public const string SessionObjectTypeId = "ApplicationCardSessionObject";
        /// <summary>
        /// Returned as ConnectorType and also used as that property's DefaultValue, so the two
        /// always agree.
        /// </summary>
        public const string UIAConnectorName = "z-uipath-browser";
        /// <summary>
        /// Each service is wrapped in Lazy, so none is created until its Value is first read; the
        /// resolver passed to the constructor decides where each comes from.
        /// </summary>
        private readonly Lazy<IDriverService> _driverService;
        private readonly Lazy<IDriverBrowserService> _driverBrowserService;
        private readonly Lazy<IDriverApplicationService> _driverApplicationService;
        private readonly Lazy<ISelectorService> _selectorService;
        private readonly Lazy<IUiElementProviderService> _uiElementProvider;
        private readonly Lazy<IActivityValidationService> _activityValidation;
        private readonly Lazy<IRuntimeGovernanceService> _runtimeGovernanceService;
        private readonly Lazy<IRuntimeActivityMonitorService> _runtimeActivityMonitorService;
        private readonly Lazy<IRuntimeLoggerFactory> _runtimeLoggerFactory;
        private readonly Lazy<IApplicationWindowCacheFactory> _applicationWindowCacheFactory;
        private readonly Lazy<IUserDataConnectionServiceFactory> _userDataServiceFactory;
        private readonly Lazy<IRuntimeUIAutomationClientService> _runtimeUIAutomationClient;

        /// <summary>
        /// Delegates with a null resolver; the internal overload lets callers supply their own
        /// resolver for every lazy service.
        /// </summary>
        public NApplicationCard() : this(null) { }

        internal NApplicationCard(IServiceResolver serviceResolver) 
        {
            _driverService = RuntimeHelper.CreateService<IDriverService>(serviceResolver);
            _driverBrowserService = RuntimeHelper.CreateService<IDriverBrowserService>(serviceResolver);
            _driverApplicationService = RuntimeHelper.CreateService<IDriverApplicationService>(serviceResolver);
            _selectorService = RuntimeHelper.CreateService<ISelectorService>(serviceResolver);
            _uiElementProvider = RuntimeHelper.CreateService<IUiElementProviderService>(serviceResolver);
            _activityValidation = RuntimeHelper.CreateService<IActivityValidationService>(serviceResolver);
            _runtimeGovernanceService = RuntimeHelper.CreateService<IRuntimeGovernanceService>(serviceResolver);
            _runtimeActivityMonitorService = RuntimeHelper.CreateService<IRuntimeActivityMonitorService>(serviceResolver);
            _runtimeLoggerFactory = RuntimeHelper.CreateService<IRuntimeLoggerFactory>(serviceResolver);
            _applicationWindowCacheFactory = RuntimeHelper.CreateService<IApplicationWindowCacheFactory>(serviceResolver);
            _userDataServiceFactory = RuntimeHelper.CreateService<IUserDataConnectionServiceFactory>(serviceResolver);
            _runtimeUIAutomationClient = RuntimeHelper.CreateService<IRuntimeUIAutomationClientService>(serviceResolver);

            // These assignments match the DefaultValue attributes declared on InteractionMode,
            // AttachMode and Version; HealingAgentBehavior has no such attribute and starts at
            // Inherit.
            Body = BuildBody();
            InteractionMode = NInteractionMode.Simulate;
            AttachMode = NAppAttachMode.SingleWindow;
            Version = NApplicationCardVersion.V4_0;

            HealingAgentBehavior = NHealingAgentBehavior.Inherit;
            // A fresh GUID per constructed card; it becomes the runtime data Identifier that
            // GetSessionData matches case-insensitively.
            ScopeGuid = NewScopeGuid();
        }

        /// <summary>
        /// Optional OCR function. When its handler supports no-op execution, ExecuteBody runs it
        /// before Body, so its engine and options are captured into the session data.
        /// </summary>
        [BrowsableAttribute(false)]
        [DefaultValue(null)]
        public ActivityFunc<Image, IEnumerable<KeyValuePair<Rectangle, string>>> OCREngine { get; set; }

        /// <summary>
        /// Built by BuildBody; when scheduled it receives the shared list of open cards as its
        /// argument.
        /// </summary>
        [BrowsableAttribute(false)]
        public ActivityAction<object> Body { get; set; }

        /// <summary>
        /// Keyed by ActivityInstanceId, so each execution of this activity definition keeps its own
        /// runtime data. The entry is filled in ExecuteAsync, read in OnOCRCompleted and removed in
        /// Cleanup.
        /// </summary>
        private readonly ConcurrentDictionary<string, ApplicationCardRuntimeData> _sessionRuntimeDataByInstance = new();

        /// <summary>
        /// Resolved in CacheMetadata. It may be null only when InUiElement supplies an element with
        /// a node; OpenOrAttach enforces this.
        /// </summary>
        [LocalizedCategory("CategoryInput")]
        [LocalizedDisplayName(nameof(Resources.PropertyTargetApplication))]
        [LocalizedDescription(nameof(Resources.PropertyTargetApplicationDescription))]
        [DefaultValue(null)]
        public TargetApp TargetApp { get; set; }

        /// <summary>
        /// Also copied into the model synthesized from InUiElement. A true value there stops
        /// AskAtRuntimeAsync from prompting.
        /// </summary>
        [LocalizedCategory("CategoryCommon")]
        [LocalizedDisplayName(nameof(Resources.PropertyContinueOnError))]
        [LocalizedDescription(nameof(Resources.PropertyContinueOnErrorDescription))]
        [DefaultValue(null)]
        public override InArgument<bool> ContinueOnError { get; set; }

        /// <summary>
        /// Converted with GetAsMilliseconds into the Timeout of the model synthesized from
        /// InUiElement.
        /// </summary>
        [LocalizedCategory("CategoryCommon")]
        [LocalizedDisplayName(nameof(Resources.PropertyTimeout))]
        [LocalizedDescription(nameof(Resources.PropertyTimeoutDescription))]
        [NextArgumentSetting("Timeout")]
        [DefaultValue(null)]
        public InArgument<double> Timeout { get; set; }

        /// <summary>
        /// When set, attaching to this element's node takes precedence over searching with
        /// TargetApp. An element whose uiNode is null throws InvalidInUiElementException.
        /// </summary>
        [LocalizedCategory("CategoryInputOutputElement")]
        [LocalizedDisplayName(nameof(Resources.PropertyInUIElement))]
        [LocalizedDescription(nameof(Resources.PropertyInUIElementDescription))]
        [DefaultValue(null)]
        public virtual InArgument<UiElement> InUiElement { get; set; }

        /// <summary>
        /// Set in ExecuteBody to an element created from the main window node, before Body runs.
        /// </summary>
        [LocalizedCategory("CategoryInputOutputElement")]
        [LocalizedDisplayName(nameof(Resources.PropertyOutUIElement))]
        [LocalizedDescription(nameof(Resources.PropertyOutUIElementDescription))]
        [DefaultValue(null)]
        public OutArgument<UiElement> OutUiElement { get; set; }
     
        /// <summary>
        /// In this class it feeds only the model synthesized from InUiElement. Otherwise the
        /// runtime target app carries its own mode, which GetRuntimeData may still rewrite.
        /// </summary>
        [LocalizedCategory("CategoryOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyInteractionMode))]
        [LocalizedDescription(nameof(Resources.PropertyInteractionModeDescription))]
        [DefaultValue(NInteractionMode.Simulate)]
        public NInteractionMode InteractionMode { get; set; }

        /// <summary>
        /// Copied into the runtime data; AllWindows also makes GetRuntimeData attach an application
        /// window cache.
        /// </summary>
        [LocalizedCategory("CategoryOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyAttachMode))]
        [LocalizedDescription(nameof(Resources.PropertyAttachModeDescription))]
        [DefaultValue(NAppAttachMode.SingleWindow)]
        public NAppAttachMode AttachMode { get; set; }

        [LocalizedCategory("CategoryOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyOpen))]
        [LocalizedDescription(nameof(Resources.PropertyOpenDescription))]
        [NextArgumentSetting("OpenMode")]
        [DefaultValue(null)]
        public virtual InArgument<NAppOpenMode> OpenMode { get; set; }

        /// <summary>
        /// Read directly only for the synthesized model. GetRuntimeData uses the runtime target
        /// app's close mode: DoNotClose leaves closing off, Close turns it on, and any other value
        /// closes only when the node is a UiWindowNode.
        /// </summary>
        [LocalizedCategory("CategoryOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyClose))]
        [LocalizedDescription(nameof(Resources.PropertyCloseDescription))]
        [NextArgumentSetting("CloseMode")]
        [DefaultValue(null)]
        public InArgument<NAppCloseMode> CloseMode { get; set; }

        /// <summary>
        /// None skips resizing. Maximize is skipped for remote elements. After a resize, Minimize
        /// marks the window as minimized and every other value marks it as not minimized.
        /// </summary>
        [LocalizedCategory("CategoryOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyWindowResize))]
        [LocalizedDescription(nameof(Resources.PropertyWindowResizeDescription))]
        [DefaultValue(NWindowResize.None)]
        public NWindowResize WindowResize { get; set; }

        /// <summary>
        /// The browser options here are not read directly in this class.
        /// RestoreUserDataFolderIfNeeded can overwrite the resulting folder mode and path on the
        /// runtime model with a restored connection folder.
        /// </summary>
        [LocalizedCategory("CategoryBrowserOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyUserDataFolderMode))]
        [LocalizedDescription(nameof(Resources.PropertyUserDataFolderModeDescription))]
        [NextArgumentSetting("UserDataFolderMode")]
        [DefaultValue(null)]
        public virtual InArgument<BrowserUserDataFolderMode> UserDataFolderMode { get; set; }

        [LocalizedCategory("CategoryBrowserOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyUserDataFolderPath))]
        [LocalizedDescription(nameof(Resources.PropertyUserDataFolderPathDescription))]
        [NextArgumentSetting("UserDataFolderPath")]
        [DefaultValue(null)]
        public virtual InArgument<string> UserDataFolderPath { get; set; }

        [LocalizedCategory("CategoryBrowserOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyIsIncognito))]
        [LocalizedDescription(nameof(Resources.PropertyIsIncognitoDescription))]
        [DefaultValue(null)]
        public virtual InArgument<bool> IsIncognito { get; set; }
        
        [LocalizedCategory("CategoryBrowserOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyWebDriverMode))]
        [LocalizedDescription(nameof(Resources.PropertyWebDriverModeDescription))]
        [NextArgumentSetting("WebDriverMode")]
        [DefaultValue(null)]
        public virtual InArgument<NWebDriverMode> WebDriverMode { get; set; }

        /// <summary>
        /// Evaluated in GetRuntimeData and stored unchanged in the runtime data.
        /// </summary>
        [LocalizedCategory("CategoryOptions")]
        [LocalizedDisplayName(nameof(Resources.PropertyHealingAgentBehaviour))]
        [LocalizedDescription(nameof(Resources.PropertyHealingAgentBehaviourDescription))]
        public InArgument<NHealingAgentBehavior> HealingAgentBehavior { get; set; }

        /// <summary>
        /// Copied into the runtime data so consumers can tell which card version produced it.
        /// </summary>
        [BrowsableAttribute(false)]
        [DefaultValue(NApplicationCardVersion.V4_0)]
        public NApplicationCardVersion Version { get; set; }

        [BrowsableAttribute(false)]
        [DefaultValue(false)]
        public bool IsDisplayNameAuto { get; set; }

        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("DisplayName will be used instead. Property removed in UIA 21.10.")]
        public string ScopeIdentifier { get; set; }

        /// <summary>
        /// Used as the runtime data Identifier; lookups by identifier in GetSessionData compare it
        /// ignoring case.
        /// </summary>
        [BrowsableAttribute(false)]
        public string ScopeGuid { get; set; }

        /// <summary>
        /// The program of the card's application when the workflow names it as text; null otherwise.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<string> ProcessNames =>
            TargetApp?.FilePath.AsString() is { Length: > 0 } filePath ? new[] { System.IO.Path.GetFileName(filePath) } : null;

        
        /// <summary>
        /// When non-blank and user connections are enabled, an orchestrator context is created and
        /// the user data folder is restored before the application is activated.
        /// </summary>
        [DefaultValue(null)]
        [BrowsableAttribute(false)]
        public InArgument<string> ConnectionId { get; set; }

        /// <summary>
        /// Sent together with ConnectionId in the restore request.
        /// </summary>
        [DefaultValue(null)]
        [BrowsableAttribute(false)]
        public string ConnectionName { get; set; }

        [DefaultValue(UIAConnectorName)]
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ConnectorType => UIAConnectorName;

        [DefaultValue(false)]
        [BrowsableAttribute(false)]
        public bool IsAuthenticationRequired { get; set; }

        [BrowsableAttribute(false)]
        [DefaultValue(null)]
        [Obsolete("No longer used since we're using sticky per session. Removed in 23.10.1")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool? IsCVEnabled { get; set; }

        [DefaultValue(null)]
        [BrowsableAttribute(false)]
        public GenerationOptions AutoGenerationOptions { get; set; }

        /// <summary>
        /// Object references come only from TargetApp.
        /// </summary>
        public IReadOnlyList<string> GetObjectReferences() 
            => HasObjectReferences.GetReferences(TargetApp);

        public IReadOnlyList<string> GetSupportedContent() 
            => ObjectRepositoryScreenData.CompatibleContentNames;

        /// <summary>
        /// False when TargetApp is null, otherwise whatever the target reports about object library
        /// content.
        /// </summary>
        public bool HasContent() 
            => TargetApp is not null && TargetApp.HasObjectLibraryContent();

        /// <summary>
        /// TargetApp is resolved before base.CacheMetadata, so the base and TargetApp.CacheMetadata
        /// both see the resolved instance. Validation then runs on fully cached metadata, and the
        /// no-persist handle is registered as an implementation variable so it exists for every
        /// instance.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            TargetApp = RuntimeHelper.Resolve(TargetApp);
            base.CacheMetadata(metadata);

            TargetApp?.CacheMetadata(metadata);

            _activityValidation.Value?.Validate(metadata, this);
            metadata.AddImplementationVariable(_noPersistHandle);
        }

        internal async Task<ApplicationCardRuntimeData> OpenOrAttach(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            // Runs before any argument of this card is read, so the values it supplies are in
            // place for the reads that follow.
            context.ApplyPropertySettings(this);

            context.InitActivityMonitorService(_runtimeActivityMonitorService);
            // Persistence is blocked before the window is opened or attached; only Cleanup
            // re-enables it.
            DisablePersistence(context);
            UiElement inUiElement = InUiElement.Get(context);
            // Precondition: either TargetApp is set, or InUiElement carries a node. For example,
            // TargetApp null with InUiElement null throws ArgumentNullException here.
            if (TargetApp == null)
            {
                if (inUiElement?.uiNode == null)
                {
                    throw new ArgumentNullException(Resources.PropertyTargetApplication);
                }
            }

            var applicationCardRuntimeData = await GetRuntimeData(context, cancellationToken);

            // The monitor is notified before governance validation, so it sees the card even when
            // validation rejects it.
            _runtimeActivityMonitorService.Value.ApplicationCardStart(context.ActivityInstanceId, applicationCardRuntimeData);

            // The governance check runs only after the window is known, so it can inspect the
            // attached node; IsContinuableException keeps its failures from being continued.
            await _runtimeGovernanceService.Value.ValidateAsync(new ActivityData
            {
                Activity = this,
                NodeX = applicationCardRuntimeData?.MainWindow?.NodeX
            }, cancellationToken);

            return applicationCardRuntimeData;
        }

        protected override async Task<Action<NativeActivityContext>> ExecuteAsync(NativeActivityContext context, CancellationToken cancellationToken)
        {
            var ctx = context.AsWrapper();
            // An enclosing card's list is reused when found, otherwise a new one is created. It is
            // added as a property only if none with that name is listed, so nested cards share one
            // list.
            List<IApplicationCardRuntimeData> crtStack = GetSessionDataCache(ctx) ?? new List<IApplicationCardRuntimeData>();
            if (context.Properties.All(p => p.Key != ContextItemName))
            {
                context.Properties.Add(ContextItemName, crtStack);
            }

            // The new data is stored under this instance id and appended last. A blank-identifier
            // lookup in GetSessionData therefore resolves to the innermost open card.
            var sessionRuntimeData = await OpenOrAttach(ctx, cancellationToken);
            _sessionRuntimeDataByInstance[ctx.ActivityInstanceId] = sessionRuntimeData;
            crtStack.Add(sessionRuntimeData);

            // Returned for later invocation with a native context; it closes over
            // sessionRuntimeData, crtStack and the cancellation token.
            return ExecuteBody;

            void ExecuteBody(NativeActivityContext ctx)
            {
                // Checked before OutUiElement is set or any child is scheduled, so cancellation
                // raised after the open stops here.
                cancellationToken.ThrowIfCancellationRequested();
                SetOutUiElement(ctx, sessionRuntimeData.MainWindow.NodeX);
                // Let OCR activities run using the current main window if needed
                if (OCREngine is { Handler: IOCRActivityWithNoopExecution noopCapable })
                {
                    // The flag is set before scheduling and cleared in OnOCRCompleted. The OCR
                    // result itself is discarded; only the engine and its options are kept.
                    noopCapable.NoopExecution = true;
                    ctx.ScheduleFunc(OCREngine, null, OnOCRCompleted);
                }
                else
                {
                    // Body gets the shared list, and both normal completion and fault route to
                    // Cleanup.
                    ctx.ScheduleAction(Body, crtStack, OnBodyCompleted, OnFault);
                }
            }
        }

        
        /// <summary>
        /// Stores the OCR engine and options on this instance's runtime data, then schedules Body
        /// with the list read back from the execution property.
        /// </summary>
        private void OnOCRCompleted(NativeActivityContext context, ActivityInstance completedInstance, IEnumerable<KeyValuePair<Rectangle, string>> result)
        {
            if (completedInstance.Activity is IOCRActivityWithNoopExecution noopCapable)
            {
                noopCapable.NoopExecution = false;
            }

            // If the handler is not an IOCRActivity, its value is null, so Engine and Options are
            // both stored as null.
            var its = completedInstance.Activity as IOCRActivity;
            _sessionRuntimeDataByInstance[context.ActivityInstanceId].OCREngine = new OCREngineData
            {
                Engine = its,
                Options = (Dictionary<string, object>)its?.GetOptions()
            };

            var sessionCarrier = GetSessionDataCache(context.AsWrapper());
            context.ScheduleAction(Body, sessionCarrier, OnBodyCompleted, OnFault);
        }

        
        /// <summary>
        /// Governance exceptions are never continuable, so ContinueOnError cannot suppress a policy
        /// rejection; every other exception is left to the base handling.
        /// </summary>
        protected override bool IsContinuableException(Exception ex)
        {
            return !ex.IsRuntimeGovernanceException();
        }

        /// <summary>
        /// BrowserType None selects the desktop audit entry, any other type the browser entry. Any
        /// exception is traced at Error level and swallowed, so a failed audit entry does not stop
        /// the open.
        /// </summary>
        private static void LogAuditInfo(IActivityContextWrapper context, ITargetApp targetApp)
        {
            try
            {
                if (targetApp.BrowserType == NBrowserType.None)
                {
                    string appExecutable = targetApp.FilePath;
                    string appArguments = targetApp.Arguments;

                    string auditFMTI = String.Format(Resources.AuditApplicationCard_Desktop, appExecutable, appArguments);

                    MessageLogAudit.Log(context, AuditActivityNameDesktop, auditFMTI,
                        new Dictionary<string, object>
                        {
                            { AuditAppExecutableFieldName, appExecutable },
                            { AuditAppArgumentsFieldName, appArguments }
                        });
                }
                else
                {
                    var browserType = targetApp.BrowserType;
                    var targetUrl = targetApp.Url;

                    string auditFMTI = String.Format(Resources.AuditApplicationCard_Browser, browserType, targetUrl);

                    MessageLogAudit.Log(context, AuditActivityNameBrowser, auditFMTI,
                        new Dictionary<string, object>
                        {
                            { AuditBrowserTypeFieldName, browserType },
                            { AuditTargetUrlFieldName, targetUrl }
                        });
                }
            }
            catch (Exception ex)
            {
                ex.Trace(System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Builds the runtime data. It attaches through InUiElement or searches for the
        /// application, fixes up the interaction mode, resizes, and sets up the optional window
        /// cache, close rules, top parent and debugger.
        /// </summary>
        private async Task<ApplicationCardRuntimeData> GetRuntimeData(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var driverService = _driverService.Value;
            // The enclosing UI automation context is captured up front and stored in the runtime
            // data.
            var existingUIAContext = GetUIAContext(context);
            NHealingAgentBehavior healingMode = HealingAgentBehavior.Get(context);
            // Null when TargetApp is null; GetMainWindowByInUiElement then synthesizes a model
            // through its ref parameter.
            var targetApp = TargetApp?.ToRuntimeTargetApp(context, this, _selectorService.Value);
            // The base GetActivityData returns null, so CustomData stays null unless a subclass
            // supplies data.
            var customData = GetActivityData(context);
            var targetAppModel = targetApp as TargetAppModel;
            if (targetAppModel != null)
            {
                targetAppModel.CustomData = customData;
            }
            AttachedWindow mainWindow = GetMainWindowByInUiElement(context, ref targetApp);
            var logger = context.CreateRobotLogger(_runtimeLoggerFactory);

            // Selector validity is checked only on the search path; attaching through InUiElement
            // skips it.
            if (mainWindow == null)
            {
                if (!_selectorService.Value.TryCreate(targetApp.Selector, out _))
                {
                    throw new UiAutomationException(string.Format(Resources.SelectorIsInvalid, Resources.PropertySelector));
                }

                mainWindow = await GetMainWindowByTargetApp(context, targetApp, cancellationToken);
            }

            var nodeX = mainWindow.NodeX;

            // Taken from the mode before the rewrite below, so the runtime data records Background
            // even after the model's mode changes.
            bool isBackgroundMode = targetApp.InteractionMode == NInteractionMode.Background;

            if (targetAppModel != null)
            {
                // Background is mapped here. For a Chromium browser whose debugger is supported it
                // becomes BackgroundResilient; for anything else it becomes UiElement.
                if (isBackgroundMode)
                {
                    bool IsChromiumBrowserWithS3S = targetApp.BrowserType.IsChromium() && _driverBrowserService.Value.IsDebuggerSupported(nodeX);
                    targetAppModel.InteractionMode = IsChromiumBrowserWithS3S ? NInteractionMode.BackgroundResilient : NInteractionMode.UiElement;
                }

                // targetApp and targetAppModel are the same object, so the compatibility call
                // reads the mode just set above. It logs, at Verbose level, only when the
                // compatible mode differs from oldMode.
                NInteractionMode oldMode = targetAppModel.InteractionMode;
                targetAppModel.InteractionMode = targetApp.BrowserType.GetCompatibleInteractionMode(targetApp.InteractionMode);

                if (oldMode != targetAppModel.InteractionMode)
                {
                    var message = string.Format(
                        Resources.InputMethodAutoUpdatedReasonBrowserIncompatibility,
                        targetAppModel.BrowserType.GetDisplayName(),
                        oldMode.GetDisplayName());

                    logger?.Log(string.Format(Resources.InputMethodAutoUpdated, oldMode.GetDisplayName(), targetAppModel.InteractionMode.GetDisplayName()) + Environment.NewLine + message, System.Diagnostics.TraceEventType.Verbose);
                }
            }

            if (WindowResize != NWindowResize.None)
            {
                bool shouldResize = true;
                // Maximize is skipped when the node reports the remote-element attribute as 1;
                // other resize modes always proceed.
                if (WindowResize == NWindowResize.Maximize)
                {
                    var isRemoteElement = _driverService.Value.GetAttribute<int>(nodeX, UiNodeAttribute.IsRemoteElement);
                    if (isRemoteElement == 1)
                    {
                        shouldResize = false;
                    }
                }

                if (shouldResize)
                {
                    var targetSize = targetApp.Area;
                    // A warning is logged when the resized screen is smaller than the requested
                    // area. For example, a target of 1920x1080 resized to 1600x900 logs the size
                    // as 1920x1080.
                    if (_driverApplicationService.Value.ResizeWindow(nodeX, WindowResize, targetSize) is { Screen: { } newSize })
                    {
                        if ((newSize.Width < targetSize.Width || newSize.Height < targetSize.Height))
                        {
                            logger?.Log(string.Format(Resources.PropertyWindowResizeWarning, GetShortDisplayName(), $"{targetSize.Width}x{targetSize.Height}"), System.Diagnostics.TraceEventType.Warning);
                        }
                    }

                    // This overrides the minimized state read in CreateMainWindow; Close later
                    // uses it to decide whether to re-minimize.
                    mainWindow.IsMinimized = WindowResize == NWindowResize.Minimize;
                }
            }

            ApplicationCardRuntimeData runtimeData = new()
            {
                MainWindow = mainWindow,
                AttributeApp = _driverService.Value.GetAttribute<string>(nodeX, UiNodeAttribute.Application),
                TargetApplication = targetApp,
                AttachMode = AttachMode,
                Identifier = ScopeGuid,
                ExistingUIAContext = existingUIAContext,
                IsBackgroundMode = isBackgroundMode,
                Version = Version,
                DisplayName = GetShortDisplayName(),
                HealingAgentBehavior = healingMode,
            };

            // With AllWindows, a window cache is attached using the main window, the browser type
            // and the auto-recovery selector with its exact-title flag.
            if (AttachMode == NAppAttachMode.AllWindows)
            {
                var appCache = _applicationWindowCacheFactory.Value.Create();
                await appCache.AttachToApplicationAsync(new AppInstanceInfo
                {
                    MainWindow = nodeX,
                    BrowserType = targetApp.BrowserType,
                    AutoRecovery = new AppInstanceAutoRecoveryInfo(targetApp.Selector, targetApp.IsExactTitleEnabled),
                }, cancellationToken);

                runtimeData.ApplicationWindowCache = appCache;
            }

            var targetAppCloseMode = targetApp.CloseMode;
            if (targetAppCloseMode != NAppCloseMode.DoNotClose)
            {
                // For example, Close gives true; a mode other than Close or DoNotClose gives true
                // only for a UiWindowNode; DoNotClose leaves the default untouched.
                runtimeData.IsCloseEnabled = targetAppCloseMode == NAppCloseMode.Close || mainWindow.NodeX is UiWindowNode;
            }

            // The top parent is resolved only for application windows, not browser tabs.
            if (!mainWindow.IsBrowserTab)
            {
                runtimeData.TopParent = driverService.GetTopParent(mainWindow.NodeX);
            }

            if (runtimeData.TargetApplication.InteractionMode == NInteractionMode.BackgroundResilient)
            {
                // Attached only for BackgroundResilient; Close detaches it under the same
                // condition.
                _driverBrowserService.Value.AttachDebugger(mainWindow.NodeX);
            }

            return runtimeData;
        }

        /// <summary>
        /// Returns null when InUiElement is unset, so the caller falls back to searching. An
        /// existing target app is kept; otherwise an attach-mode model with exact title matching is
        /// built from this card's settings.
        /// </summary>
        private AttachedWindow GetMainWindowByInUiElement(IActivityContextWrapper context, ref ITargetApp targetApp)
        {
            UiElement inUiElement = InUiElement.Get(context);
            if (inUiElement == null)
            {
                return null;
            }

            if (inUiElement.uiNode == null)
            {
                throw new InvalidInUiElementException();
            }

            targetApp ??= new TargetAppModel
            {
                AttachMode = AttachMode,
                InteractionMode = InteractionMode,
                CloseMode = CloseMode.Get(context),
                OpenMode = NAppOpenMode.Attach,
                IsExactTitleEnabled = true,
            }.Apply(t =>
            {
                // A null ContinueOnError argument is treated as false.
                t.ContinueOnError = ContinueOnError?.Get(context) ?? default;
                t.Timeout = Timeout.GetAsMilliseconds(context);
                t.ResizeMode = WindowResize;
            });

            var inUiNodeX = new UiNodeX(inUiElement.uiNode);
            (targetApp as TargetAppModel).IfNotNull(targetAppModel =>
            {
                targetAppModel.BrowserType = _driverService.Value.GetBrowserType(inUiNodeX);
            });

            return CreateMainWindow(inUiNodeX, targetApp);
        }

        /// <summary>
        /// The order is fixed: audit log, optional orchestrator context, governance check, user
        /// data restore, then activation with a not-found fallback. Governance therefore rejects a
        /// target before anything is launched.
        /// </summary>
        private async Task<AttachedWindow> GetMainWindowByTargetApp(IActivityContextWrapper context, ITargetApp targetApp, CancellationToken cancellationToken)
        {
            var driverApplicationService = _driverApplicationService.Value;

            bool showClosestMatchesInSearchError = context.GetSettingOrDefault<bool>(Property.ShowClosestMatchesInSearchError);

            LogAuditInfo(context, targetApp);

            OrchestratorRestContext orchestratorContext = null;
            var connectionId = ConnectionId.Get(context);
            // The context is created only for a non-blank connection id;
            // RestoreUserDataFolderIfNeeded returns early on a blank id, so it never uses a null
            // context.
            if (Features.EnableUserConnection && !string.IsNullOrWhiteSpace(connectionId))
            {
                orchestratorContext = context.CreateOrchestratorContext();
            }

            await _runtimeGovernanceService.Value.ValidateAsync(new TargetAppGovernanceData
            {
                Activity = this,
                Selector = targetApp.Selector,
                FilePath = targetApp.FilePath,
                Url = targetApp.Url,
            }, cancellationToken);

            if (Features.EnableUserConnection)
            {
                await RestoreUserDataFolderIfNeeded(targetApp, connectionId, orchestratorContext);
            }

            // A null result from activation goes to ProcessAppNotFoundAsync, which either returns
            // a node chosen at runtime or throws.
            IUiNodeX nodeX = await ActivateApplicationAsync(targetApp, cancellationToken)
                             ?? await ProcessAppNotFoundAsync(targetApp, showClosestMatchesInSearchError, cancellationToken);

            return CreateMainWindow(nodeX, targetApp);
        }

        /// <summary>
        /// Override point for subclasses; the null default leaves the model's CustomData unset.
        /// </summary>
        internal virtual IActivityData GetActivityData(IActivityContextWrapper context)
        {
            return null;
        }

        /// <summary>
        /// Virtual activation hook; it is also used when the runtime prompt answer is OpenNew.
        /// </summary>
        internal virtual Task<IUiNodeX> ActivateApplicationAsync(ITargetApp targetApp, CancellationToken token)
        {
            return _driverApplicationService.Value.ActivateApplicationAsync(targetApp, token);
        }
        
        
        /// <summary>
        /// Returns a node picked at runtime; otherwise it traces the not-found or open exception at
        /// Error level and throws it.
        /// </summary>
        private async Task<IUiNodeX> ProcessAppNotFoundAsync(ITargetApp targetApp, bool showClosestMatchesInSearchError, CancellationToken token)
        {
            IUiNodeX nodeX = await AskAtRuntimeAsync(targetApp, token);
            if (nodeX != null)
            {
                return nodeX;
            }

            var exception = await GetAppNotFoundExceptionAsync(targetApp.Selector, targetApp.OpenMode, showClosestMatchesInSearchError, token);
            exception.Trace(System.Diagnostics.TraceEventType.Error);
            throw exception;
        }
        
        private async Task<IUiNodeX> AskAtRuntimeAsync(ITargetApp targetApp, CancellationToken token)
        {
            // No prompt is shown when the target continues on error or runtime indication is
            // disabled; the caller then throws the not-found error.
            if (targetApp.ContinueOnError || !_runtimeUIAutomationClient.Value.IsIndicateAtRuntimeEnabled)
                return null;

            // Attach mode reports a not-found error and other open modes an open error; this
            // exception is passed to the prompt.
            UiAutomationException exception = targetApp.OpenMode == NAppOpenMode.Attach
                ? new ApplicationNotFoundException()
                : new ApplicationOpenException();

            AskAtRuntimeResponse response = await _runtimeUIAutomationClient.Value.IndicateAtRuntimeAsync(targetApp, DisplayName, exception, token);
            // A missing response, cancellation or a Cancel answer all return null, which leads to
            // the error being thrown.
            if (response == null || token.IsCancellationRequested || response.Option == AskAtRuntimeOption.Cancel)
                return null;

            if (response.Option == AskAtRuntimeOption.OpenNew)
            {
                return await ActivateApplicationAsync(targetApp, token);
            }

            if (response.Option == AskAtRuntimeOption.NewSelector)
            {
                // A NewSelector answer does a single immediate search with the returned selector:
                // zero timeout and no wait for readiness.
                return await _driverService.Value.FindNodeAsync(new FindBySelectorRequest
                {
                    Timeout = 0,
                    WaitForReady = NWaitForReady.None,
                    Selector = response.TargetApp?.Selector,
                }, token);
            }

            // Any other answer skips this activity by throwing SkipActivityException.
            throw new SkipActivityException();
        }
        
        /// <summary>
        /// The closest-match search message is fetched only when the token is not cancelled and the
        /// setting is on; otherwise the exception carries a null message.
        /// </summary>
        internal async Task<UiAutomationException> GetAppNotFoundExceptionAsync(string appSelector, NAppOpenMode openMode, bool showClosestMatchesInSearchError, CancellationToken cancellationToken)
        {
            string searchErrorMessage = null;
            if (!cancellationToken.IsCancellationRequested && showClosestMatchesInSearchError)
            {
                searchErrorMessage = await _driverService.Value.GetSearchErrorMessageAsync(appSelector);
            }

            return openMode == NAppOpenMode.Attach
                ? new ApplicationNotFoundException(searchErrorMessage)
                : new ApplicationOpenException(searchErrorMessage);
        }

        /// <summary>
        /// Strips the use-remote, use-browser and use-application prefixes. For example,
        /// Resources.UseBrowser followed by a space and X yields X; the browser prefix is matched
        /// without a colon.
        /// </summary>
        private string GetShortDisplayName() =>
            DisplayName.Replace(Resources.UseRemote + ": ", "").Replace(Resources.UseBrowser + " ", "").Replace(Resources.UseApplication + ": ", "");

        /// <summary>
        /// ProcessId falls back to 0 when the driver returns none. IsBrowserTab comes from the
        /// target's BrowserType, not from the node.
        /// </summary>
        private AttachedWindow CreateMainWindow(IUiNodeX nodeX, ITargetApp targetApp)
        {
            return new AttachedWindow
            {
                NodeX = nodeX,
                ProcessId = _driverService.Value.GetProcessId(nodeX) ?? 0,
                IsBrowserTab = targetApp.BrowserType != NBrowserType.None,
                IsMinimized = _driverService.Value.IsMinimized(nodeX)
            };
        }

        private void OnBodyCompleted(NativeActivityContext context, ActivityInstance completedInstance)
        {
            Cleanup(context.AsWrapper());
        }

        /// <summary>
        /// Cleans up, then rethrows with ExceptionDispatchInfo so the original stack trace is
        /// preserved and the fault keeps propagating.
        /// </summary>
        private void OnFault(NativeActivityFaultContext faultContext, Exception propagatedException, ActivityInstance propagatedFrom)
        {
            Cleanup(faultContext.AsWrapper());
            ExceptionDispatchInfo.Capture(propagatedException).Throw();
        }

        /// <summary>
        /// Detaches the debugger first for BackgroundResilient. Then it either closes the
        /// application, or, when closing is off, re-minimizes it only in background mode with the
        /// window flagged minimized.
        /// </summary>
        internal void Close(ApplicationCardRuntimeData applicationCard)
        {
            if (applicationCard.TargetApplication.InteractionMode == NInteractionMode.BackgroundResilient)
            {
                _driverBrowserService.Value.DetachDebugger(applicationCard.MainWindow.NodeX);
            }

            if (applicationCard.IsCloseEnabled)
            {
                _driverApplicationService.Value.CloseApplication(applicationCard);
            }
            else
            {
                if (applicationCard.IsBackgroundMode && applicationCard.MainWindow.IsMinimized)
                {
                    _driverApplicationService.Value.MinimizeApplication(applicationCard, CancellationToken.None);
                }
            }
        }

        private void Cleanup(IActivityContextWrapper context)
        {
            // Close runs before the null check, using the runtime data kept for this run's activity
            // instance; the stack pop assumes this card's entry is still the last one, which holds
            // while scopes complete in nesting order.
            ApplicationCardRuntimeData sessionRuntimeData = null;
            if (context != null)
                _sessionRuntimeDataByInstance.TryRemove(context.ActivityInstanceId, out sessionRuntimeData);
            Close(sessionRuntimeData);
            if (context == null)
                return;

            // Persistence is re-enabled only once the window has been closed.
            RestorePersistence(context);
            var carrier = GetSessionDataCache(context);
            carrier?.RemoveAt(carrier.Count - 1);
        }

        /// <summary>
        /// Nothing is set when OutUiElement is null; a null provider sets a null element.
        /// </summary>
        private void SetOutUiElement(ActivityContext context, IUiNodeX outNodeX) 
            => OutUiElement?.Set(context, _uiElementProvider.Value?.Create(outNodeX));

        private void DisablePersistence(IActivityContextWrapper context)
        {
            context.UpdatePersistHandle(_noPersistHandle, true);
        }

        private void RestorePersistence(IActivityContextWrapper context)
        {
            context.UpdatePersistHandle(_noPersistHandle, false);
        }

        /// <summary>
        /// A blank identifier returns the innermost card, which is the last entry. Otherwise it
        /// returns the first entry whose Identifier matches ignoring case, or null when nothing
        /// matches or the property is missing.
        /// </summary>
        internal static IApplicationCardRuntimeData GetSessionData(IActivityContextWrapper context, string identifier)
        {
            var carrier = GetSessionDataCache(context);
            return string.IsNullOrWhiteSpace(identifier)
                ? carrier?.LastOrDefault()
                : carrier?.FirstOrDefault(d => identifier.Equals(d.Identifier, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns null when the property is absent or holds another type.
        /// </summary>
        private static List<IApplicationCardRuntimeData> GetSessionDataCache(IActivityContextWrapper context)
        {
            if (context.FindDataContextProperty(ContextItemName, throwIfNotFound: false) is List<IApplicationCardRuntimeData> crt)
            {
                return crt;
            }

            return null;
        }

        internal static object GetUIAContext(IActivityContextWrapper context)
        {
            return context.FindDataContextProperty(UiaContextItemName, throwIfNotFound: false);
        }

        /// <summary>
        /// The delegate argument is named after the execution property, and the handler is an empty
        /// Sequence labelled with the Do resource for the user's activities.
        /// </summary>
        private static ActivityAction<object> BuildBody()
        {
            return new ActivityAction<object>
            {
                Argument = new DelegateInArgument<object>(ContextItemName),
                Handler = new Sequence
                {
                    DisplayName = Resources.Do,
                }
            };
        }

        /// <summary>
        /// Only target-based activities count as object children of this scope.
        /// </summary>
        public bool IsObjectChild(Activity activity) => activity is ITargetBase;

        /// <summary>
        /// Null when TargetApp is null.
        /// </summary>
        InArgument<string> IScopeActivityCore.GetSelector() => TargetApp?.Selector;

        internal static string NewScopeGuid() => Guid.NewGuid().ToString();


        /// <summary>
        /// Returns at once for a blank connection id. The service is disposed after use, and the
        /// restore runs with CancellationToken.None rather than the card's token.
        /// </summary>
        private async Task RestoreUserDataFolderIfNeeded(ITargetApp targetApp, string connectionId, OrchestratorRestContext orchestratorContext)
        {
            if (string.IsNullOrWhiteSpace(connectionId))
            {
                return;
            }

            var connectionRestoreResult = false;

            try
            {
                using (var userDataService = _userDataServiceFactory.Value.CreateUserDataConnectionService(orchestratorContext))
                {
                    var restoreUserDataRequest = new UserDataConnectionRestoreRequest(new UserDataConnection(connectionId, ConnectionName));
                    connectionRestoreResult = await userDataService.RestoreUserDataFolderAsync(restoreUserDataRequest, CancellationToken.None);
                    // On a successful restore, a TargetAppModel switches to a Custom folder mode
                    // pointing at the restored destination folder.
                    if (connectionRestoreResult)
                    {
                        (targetApp as TargetAppModel).IfNotNull(appModel =>
                        {
                            appModel.FolderMode = BrowserUserDataFolderMode.Custom;
                            appModel.FolderPath = restoreUserDataRequest.DestinationFolder;
                        });
                    }
                }
            }
            finally
            {
                // Recorded in finally, so a failed or throwing restore is reported as False.
                TelemetryOperation?.SetCustomDataKey(
                    "ConnectionRestoreResult",
                    connectionRestoreResult.ToString()
                );
            }
        }
        /// <summary>
        /// Explicit interface implementation exposing the full DisplayName, not the shortened form
        /// used in the runtime data.
        /// </summary>
        string IApplicationCard.DisplayName => DisplayName;
    }
}
