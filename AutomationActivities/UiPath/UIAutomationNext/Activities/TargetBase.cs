/*
 * Abstract base for workflow activities that act on a UI element. The constructor builds lazily
 * created services and adds any constraints the validation service returns. CacheMetadata resolves
 * Target against object repository data before it registers arguments and validates. At run time,
 * the sealed ExecuteAsync calls ExecuteActivityAsync, which runs the derived ExecuteAsync, reports
 * the end or a fault to the activity monitor, and waits whatever remains of DelayAfter; the
 * continuation it returns then sets OutUiElement and runs the scope-end hook. Recovery info set
 * through IRecoverableTargetBase makes ShouldRetry true, and PrepareForRetry then logs the
 * recovery and feeds the recovered node back in as input.
 */
using System;
using System.Activities;
using System.Activities.Validation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;
using UiPath.Shared.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.SyncObjects;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationCore.Contracts;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Activity to target a UI Element
    /// </summary>
    [Browsable(false)]
    [SyncObjectsMetadata(typeof(SyncTargetBaseMetadataProvider))]
    public abstract class TargetBase : ContinuableAsyncNativeActivity, ITargetBase, IHasObjectReferences, IHasSyncObjects, IRecoverableTargetBase
    {
        /// <summary>
        /// Reached through Value?., so a resolver that yields no validation service means no
        /// constraints are added and Validate is skipped.
        /// </summary>
        private readonly Lazy<IActivityValidationService> _activityValidation;
        /// <summary>
        /// Unlike the logger factory, Value is used here without a null check in the start, end,
        /// fault and secondary-target calls.
        /// </summary>
        private readonly Lazy<IRuntimeActivityMonitorService> _runtimeActivityMonitorService;
        /// <summary>
        /// Builds runtime contexts, resolves target arguments and performs the element searches
        /// that the internal helpers below delegate to.
        /// </summary>
        private readonly TargetCommonLogic _targetCommonLogic;
        /// <summary>
        /// Opaque object that is only stored and returned by SetAssociatedView and
        /// GetAssociatedView; nothing else in this class reads it.
        /// </summary>
        private object _associatedView;
        /// <summary>
        /// Null-checked at its one use in PrepareForRetry, so retries still proceed without a
        /// logger.
        /// </summary>
        private readonly Lazy<IRuntimeLoggerFactory> _runtimeLoggerFactory;
        /// <summary>
        /// Set only through the explicit IRecoverableTargetBase property; any non-null value makes
        /// ShouldRetry return true.
        /// </summary>
        private RecoveryInfo _recoveryInfo;

        /// <summary>
        /// The constructor initializes this to DisableHealingAgent, so the default does not rely on
        /// the attribute.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyHealingAgentBehaviour))]
        [LocalizedDescription(nameof(Resources.PropertyHealingAgentBehaviourDescription))]
        [Browsable(true)]
        public virtual InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get; set; }

        /// <summary>
        /// Creates a new instance of <see cref="TargetBase" />
        /// </summary>
        protected TargetBase() : this(null)
        {
        }

        /// <summary>
        /// The protected parameterless constructor passes null here, and that null resolver reaches
        /// TargetCommonLogic and every CreateService call unchanged.
        /// </summary>
        internal TargetBase(IServiceResolver serviceResolver)
        {
            this._targetCommonLogic = new TargetCommonLogic(serviceResolver);
            this.SelectorService = CreateService<ISelectorService>(serviceResolver);
            this.ActivityActionService = CreateService<IActivityActionService>(serviceResolver);
            this.UiElementProvider = CreateService<IUiElementProviderService>(serviceResolver);
            this._runtimeActivityMonitorService = CreateService<IRuntimeActivityMonitorService>(serviceResolver);
            this._runtimeLoggerFactory = CreateService<IRuntimeLoggerFactory>(serviceResolver);
            this._activityValidation = CreateService<IActivityValidationService>(serviceResolver);
            // Reading Value here forces the validation service to be created during construction;
            // a null service or a null constraint list adds nothing.
            foreach (Constraint constraint in this._activityValidation.Value?.GetConstraints(this) ?? Enumerable.Empty<Constraint>())
            {
                base.Constraints.Add(constraint);
            }
            this.HealingAgentBehavior = NChildHealingAgentBehavior.DisableHealingAgent;
        }

        #region Properties

        /// <summary>
        /// Specifies the timeout of the activity's execution. In milliseconds
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryCommon))]
        [LocalizedDisplayName(nameof(Resources.PropertyTimeout))]
        [LocalizedDescription(nameof(Resources.PropertyTimeoutDescription))]
        [NextArgumentSetting("Timeout")]
        [DefaultValue(null)]
        public virtual InArgument<double> Timeout { get; set; }

        /// <summary>
        /// Specifies how long to wait after the activity's execution. In milliseconds
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryCommon))]
        [LocalizedDisplayName(nameof(Resources.PropertyDelayAfter))]
        [LocalizedDescription(nameof(Resources.PropertyDelayAfterDescription))]
        [NextArgumentSetting("DelayAfter")]
        [DefaultValue(null)]
        public virtual InArgument<double> DelayAfter { get; set; }

        /// <summary>
        /// Specifies how long to wait before the activity's execution. In milliseconds
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryCommon))]
        [LocalizedDisplayName(nameof(Resources.PropertyDelayBefore))]
        [LocalizedDescription(nameof(Resources.PropertyDelayBeforeDescription))]
        [NextArgumentSetting("DelayBefore")]
        [DefaultValue(null)]
        public virtual InArgument<double> DelayBefore { get; set; }

        /// <summary>
        /// The target element triggered by the activity
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyTarget))]
        [LocalizedDescription(nameof(Resources.PropertyTargetDescription))]
        [DefaultValue(null)]
        public virtual TargetAnchorable Target { get; set; }

        /// <summary>
        /// Choose error behavior when action fails
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryCommon))]
        [LocalizedDisplayName(nameof(Resources.PropertyContinueOnError))]
        [LocalizedDescription(nameof(Resources.PropertyContinueOnErrorDescription))]
        [DefaultValue(null)]
        public override InArgument<bool> ContinueOnError { get; set; }

        /// <inheritdoc />
        [LocalizedCategory(nameof(Resources.CategoryInputOutputElement))]
        [LocalizedDisplayName(nameof(Resources.PropertyInUIElement))]
        [LocalizedDescription(nameof(Resources.PropertyInUIElementDescription))]
        [DefaultValue(null)]
        public virtual InArgument<UiElement> InUiElement { get; set; }

        /// <inheritdoc />
        [LocalizedCategory(nameof(Resources.CategoryInputOutputElement))]
        [LocalizedDisplayName(nameof(Resources.PropertyOutUIElement))]
        [LocalizedDescription(nameof(Resources.PropertyOutUIElementDescription))]
        [DefaultValue(null)]
        public virtual OutArgument<UiElement> OutUiElement { get; set; }

        /// <summary>
        /// Identifies the Scope variable
        /// </summary>
        [ScopeIdentifier]
        [Browsable(false)]
        [DefaultValue(null)]
        public string ScopeIdentifier { get; set; }
        /// <summary>
        /// Gets or sets a value indicating the In scope argument.
        /// </summary>
        /// <value> The scope argument that is forwarded to the activity ScopeDecorator, to be used as parent scope. </value>
        [Browsable(false)]
        [DefaultValue(null)]
        public InArgument<object> InScope { get; set; }

        /// <inheritdoc/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RequiresInitialization { get; set; }

        /// <summary>
        /// Defines the version of this activity
        /// </summary>
        [Browsable(false)]
        [DefaultValue(NActivityVersion.Legacy)]
        public NActivityVersion Version { get; set; }

        /// <summary>
        /// Indicates if the activity view needs refresh
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceRefreshView { get; set; }

        /// <summary>
        /// Explicit interface implementation, so recovery info can be read or set only through an
        /// IRecoverableTargetBase reference; it is not serialized with the workflow.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        RecoveryInfo IRecoverableTargetBase.RecoveryInfo
        {
            get => _recoveryInfo;
            set => _recoveryInfo = value;
        }

        /// <summary>
        /// Lets ITargetBase consumers rename the activity by forwarding to the workflow Activity's
        /// own DisplayName.
        /// </summary>
        string ITargetBase.DisplayName
        {
            get => base.DisplayName;
            set => base.DisplayName = value;
        }

        #endregion

        #region Virtual methods

        /// <summary>
        /// Safely returns the group identification details for the scope in this activity
        /// </summary>
        /// <param name="key">An activity's hint to resolve scope in apps with multiple scopes</param>
        /// <returns>The <see cref="ScopeIdentity"/> for this activity</returns>
        public virtual ScopeIdentity GetScopeIdentityByKey(string key)
        {
            // The key is ignored in this base version; property names come from nameof so they
            // stay in step with the properties if those are renamed.
            return new ScopeIdentity
            {
                InScope = this.InScope,
                ScopeIdentifier = this.ScopeIdentifier,
                InScopePropertyName = nameof(this.InScope),
                ScopeIdentifierPropertyName = nameof(this.ScopeIdentifier)
            };
        }

        /// <summary>
        /// Exposed lazily to derived activities, so each service is created only when its Value is
        /// first read.
        /// </summary>
        internal Lazy<ISelectorService> SelectorService { get; }

        internal Lazy<IActivityActionService> ActivityActionService { get; }

        internal Lazy<IUiElementProviderService> UiElementProvider { get; }

        #endregion

        #region IHasObjectReferences

        /// <inheritdoc />
        public virtual IReadOnlyList<string> GetObjectReferences()
        {
            // Object library references are taken from Target alone; InUiElement contributes none.
            return HasObjectReferences.GetReferences(this.Target);
        }

        #endregion

        #region ContentTransformation

        /// <inheritdoc />
        public IReadOnlyList<string> GetSupportedContent() => ObjectRepositoryTargetData.CompatibleContentNames;

        /// <inheritdoc />
        public bool HasContent()
        {
            // Reports false when no Target is set.
            return this.Target?.HasObjectLibraryContent() ?? false;
        }

        #endregion

        #region Native Activity overrides

        /// <inheritdoc />
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            // The resolved target must replace Target before base.CacheMetadata and
            // Target.CacheMetadata, so arguments are registered on the resolved instance;
            // LoadObjectRepositoryData is passed as the callback so derived classes can read extra
            // repository data during resolution.
            Target = Resolve(Target, LoadObjectRepositoryData);

            base.CacheMetadata(metadata);

            // The target registers its own arguments with the same metadata; this is skipped when
            // no target is set.
            this.Target?.CacheMetadata(metadata);


            // Validation runs last, after the base class and the target have registered all their
            // arguments.
            _activityValidation.Value?.Validate(metadata, this);
        }

        /// <inheritdoc />
        protected override bool IsContinuableException(Exception ex)
        {
            // Runtime governance exceptions are never treated as continuable, even when
            // ContinueOnError is set.
            return !ex.IsRuntimeGovernanceException();
        }

        /// <inheritdoc />
        protected override bool IsThrowable(NativeActivityContext context, Exception ex)
        {
            // We need to check whether cancellation has been requested because in this case we don't want the
            // exception to be continued
            return context.IsCancellationRequested || base.IsThrowable(context, ex);
        }

        /// <inheritdoc />
        protected override bool ShouldRetry(NativeActivityContext context, object executionValue, int retryCount)
        {
            // The retry count is not used, so retries are not capped here; they depend only on
            // whether recovery info is present.
            return ShouldRetry(retryCount);
        }

        internal bool ShouldRetry(int retryCount)
        {
            return _recoveryInfo != null;
        }

        /// <inheritdoc />
        protected override void PrepareForRetry(NativeActivityContext context, int retryCount)
        {
            // Either the factory or its value may be null; LogRecoveryMessage accepts a null
            // logger and then skips the write.
            var logger = _runtimeLoggerFactory?.Value?.CreateRuntimeProxyLogger(context);
            LogRecoveryMessage(logger);

            // Runs after logging, so the message reflects the recovery that is about to be
            // applied.
            PrepareForRetry(context);
        }

        internal void LogRecoveryMessage(ILogger logger)
        {
            // Returns early unless there is at least one external recovery or a recovered target
            // node; the "!= true" form treats missing recovery info or a missing array the same as
            // an empty one.
            if (_recoveryInfo?.RecoveredExternally?.Recoveries?.Any() != true && _recoveryInfo?.RecoveredTarget?.UiNodeX == null)
            {
                return;
            }

            // Each recovery kind found appends its own phrase, so the message can name one or
            // both.
            var message = new StringBuilder($"{Resources.HealingAgentPrefix}: ");

            if (_recoveryInfo?.RecoveredExternally?.Recoveries?.Length > 0)
            {
                message.Append($" {Resources.RecoveredExternalInterference}");
            }

            if (_recoveryInfo?.RecoveredTarget?.UiNodeX != null)
            {
                message.Append($" {Resources.RecoveredAlternativeTarget}");
            }

            // Logged as a warning, so a run that needed healing stands out from normal output.
            logger?.Log(message.ToString(), TraceEventType.Warning);
        }

        internal void PrepareForRetry(NativeActivityContext context)
        {
            // The recovered node becomes InUiElement, so the retried execution acts on that
            // element directly.
            if (_recoveryInfo?.RecoveredTarget?.UiNodeX != null)
            {
                var recoveredNode = _recoveryInfo.RecoveredTarget.UiNodeX;
                // With a context, the value is set for the current activity instance; without one,
                // the argument itself is replaced by a constant holding the element.
                if (context != null)
                {
                    context.SetValue(this.InUiElement, UiElement.From(recoveredNode));
                }
                else
                {
                    this.InUiElement = InArgument<UiElement>.FromValue(UiElement.From(recoveredNode));
                }
            }

            // Activities that support activating the target before acting always have
            // ActivateBefore forced to true on a retry, whatever they were configured with.
            if (this is IActivateBeforeActivity activatableTarget)
            {
                if (context != null)
                {
                    context.SetValue(activatableTarget.ActivateBefore, true);
                }
                else
                {
                    activatableTarget.ActivateBefore = true;
                }
            }
        }

        /// <inheritdoc />
        protected sealed override async Task<Action<NativeActivityContext>> ExecuteAsync(NativeActivityContext context, CancellationToken cancellationToken)
        {
            // Runs off the workflow thread through a wrapper; the result is captured by the
            // continuation returned below.
            ActivityResult result = await ExecuteActivityAsync(context.AsWrapper(), cancellationToken);

            // The continuation runs with the resume context, setting OutUiElement first and then
            // calling the scope-end hook.
            return resumeContext =>
            {
                this.OnEndExecute(resumeContext, result);
                this.OnScopeEndExecute(resumeContext, result);
            };
        }

        /// <summary>
        /// Executes the internal logic of the activity.
        /// </summary>
        /// <param name="context">The runtime context.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        internal abstract Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken);

        #endregion

        /// <summary>
        /// Entry point used outside the workflow scheduler: ContinueOnError is read before
        /// execution, and telemetry is sent on both the success and the failure path.
        /// </summary>
        internal async Task<ActivityResult> ExecuteFromCodedWorkflowAsync(IActivityContextWrapper contextWrapper, CancellationToken cancellationToken)
        {
            var continueOnError = contextWrapper.Get(this.ContinueOnError);

            ITelemetryOperationWrapper telemetryOp = base.CreateTelemetryOperation(null, true);

            try
            {
                var result = await this.ExecuteActivityAsync(contextWrapper, cancellationToken);

                telemetryOp?.Send();

                return result;
            }
            catch (Exception ex)
            {
                // Telemetry records the exception before deciding whether it is rethrown, so even
                // swallowed failures are reported.
                telemetryOp?.SendWithException(ex);
                // A skip yields a null result instead of an error, as it also does in
                // ExecuteActivityAsync.
                if (ex is SkipActivityException) return null;

                // IsRuntimeThrowable decides from the exception and ContinueOnError; anything it
                // does not rethrow is swallowed and returns null.
                if (ex.IsRuntimeThrowable(continueOnError)) throw;
                return null;
            }
        }

        private async Task<ActivityResult> ExecuteActivityAsync(IActivityContextWrapper contextWrapper, CancellationToken cancellationToken)
        {
            // Captured before execution so the end and fault reports use the same instance id.
            var activityInstanceId = contextWrapper.ActivityInstanceId;
            try
            {
                var result = await this.ExecuteAsync(contextWrapper, cancellationToken);

                // The monitor returns the time already spent waiting at activity end, and that
                // time is deducted from DelayAfter.
                var totalWaitActivityEndTime = await this._runtimeActivityMonitorService.Value.ActivityEndAsync(activityInstanceId, cancellationToken);

                // Example: a DelayAfter of 1000 with 300 already waited leaves a 700 delay; with
                // 1200 already waited, no delay follows.
                var delayAfter = result.RuntimeContext.DelayAfter;
                // Zero or negative delays return at once, before any subtraction.
                if (delayAfter <= 0)
                    return result;

                delayAfter -= totalWaitActivityEndTime;

                if (delayAfter > 0)
                {
                    await Task.Delay(delayAfter, cancellationToken);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Skipped activities return null without being reported to the monitor as faulted.
                if (ex is SkipActivityException) return null;
                try
                {
                    // If reporting the fault itself throws, a skip still returns null, but any
                    // other reporting error propagates in place of the original exception.
                    await this._runtimeActivityMonitorService.Value.ActivityFaultedAsync(activityInstanceId, ex, cancellationToken);
                }
                catch (Exception reportException)
                {
                    if (reportException is SkipActivityException) return null;
                    throw;
                }

                // original exception must be preserved otherwise we break error recovery behavior
                throw;
            }
        }

        /// <summary>
        /// Derived activities that override this must call the base method to keep OutUiElement
        /// populated.
        /// </summary>
        internal virtual void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            this.SetOutUiElement(context, result);
        }

        /// <summary>
        /// No-op by default; it runs after OnEndExecute in the continuation.
        /// </summary>
        internal virtual void OnScopeEndExecute(NativeActivityContext context, ActivityResult result)
        {
        }

        /// <summary>
        /// No-op by default; it is the callback Resolve uses while CacheMetadata resolves Target.
        /// </summary>
        internal virtual void LoadObjectRepositoryData(IObjectRepositoryData repositoryData)
        {
        }

        internal IRuntimeContext PrepareRuntimeContext(IActivityContextWrapper context, CancellationToken token)
        {
            // Uses GetDefaultRuntimeContextRequest for the request; the overload below accepts a
            // custom one.
            return PrepareRuntimeContext(context, this.GetDefaultRuntimeContextRequest(), token);
        }

        internal IRuntimeContext PrepareRuntimeContext(IActivityContextWrapper context, IGetRuntimeContextRequest request, CancellationToken token)
        {
            IRuntimeContext runtimeContext = this._targetCommonLogic.GetRuntimeContext(context, request);

            // Background mode is applied only after the context exists, and it honors the
            // cancellation token.
            this._targetCommonLogic.ApplyBackgroundMode(runtimeContext, token);
            return runtimeContext;
        }

        internal void ResolveTargetArguments(IArgumentTarget target, IActivityContextWrapper context)
        {
            this._targetCommonLogic.ResolveTargetArguments(target, context);
        }

        /// <summary>
        /// Searches using this activity's own Target; the overload below accepts any target.
        /// </summary>
        internal Task<IUiNodeX> SearchNodeAsync(IRuntimeContext runtimeContext, CancellationToken token)
        {
            return SearchNodeAsync(runtimeContext, this.Target, token);
        }

        internal Task<IUiNodeX> SearchFocusedNodeAsync(IRuntimeContext runtimeContext, CancellationToken token)
        {
            return this._targetCommonLogic.SearchFocusedNodeAsync(runtimeContext, token);
        }

        internal Task<IUiNodeX> SearchFocusedWindowAsync(IRuntimeContext runtimeContext, CancellationToken token)
        {
            return this._targetCommonLogic.SearchFocusedWindowAsync(runtimeContext, token);
        }

        internal Task<ISearchResult> SearchAsync(IRuntimeContext runtimeContext, CancellationToken token)
        {
            return this._targetCommonLogic.GetSearchResultAsync(runtimeContext, this.Target, token);
        }

        internal Task<ISearchResult> SearchAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token)
        {
            return this._targetCommonLogic.GetSearchResultAsync(runtimeContext, target, token);
        }


        internal async Task<IUiNodeX> SearchNodeAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token)
        {
            // Yields null when there is no search result or the result has no target.
            return (await this._targetCommonLogic.GetSearchResultAsync(runtimeContext, target, token))?.Target?.UiNode;
        }

        internal void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData)
        {
            this._runtimeActivityMonitorService.Value.ActivityStart(runtimeContext, activityData);
        }

        internal void SetSecondaryTarget(IRuntimeDataCollectionContext runtimeContext, ITargetAnchorable target)
        {
            // A null secondary target is ignored instead of being passed to the monitor.
            if (target == null)
            {
                return;
            }
            this._runtimeActivityMonitorService.Value.SetSecondaryTarget(runtimeContext, target);
        }

        private void SetOutUiElement(ActivityContext context, ActivityResult activityResult)
        {
            // The output is skipped when no node was found or OutUiElement is unbound; otherwise
            // the context's InputElement is preferred, and only without one is a new element built
            // from the node, which is null if the provider is missing.
            if (activityResult?.Node == null || this.OutUiElement == null)
            {
                return;
            }

            ((Argument)this.OutUiElement).Set(context, activityResult.RuntimeContext.InputElement ?? this.UiElementProvider.Value?.Create(activityResult.Node));
        }

        /// <summary>
        /// A set Target always counts; without one, an input node is required, an explicitly
        /// provided input counts, and a scope-supplied input counts unless the filter rejects its
        /// scope type.
        /// </summary>
        internal bool IsTargetOrInUiElementDefined(IRuntimeContext context, Func<ActivityScopeType?, bool> scopeTypeFilter = null)
        {
            if (this.Target != null)
            {
                return true;
            }

            if (context?.InputElement?.uiNode is null)
            {
                return false;
            }

            if (context.IsInputElementProvided)
            {
                return true;
            }

            // Example: a filter that accepts only one scope type returns false for an input
            // element from a different scope; an element without a scope type counts as defined.
            if (scopeTypeFilter != null && context.InputElement is IRuntimeActivityScopeType scopeType)
            {
                return scopeTypeFilter(scopeType.ScopeType);
            }

            return true;
        }

        /// <summary>
        /// Forwards to RuntimeHelper.CreateService so derived classes and the constructor share one
        /// way of obtaining services.
        /// </summary>
        internal static Lazy<T> CreateService<T>(IServiceResolver serviceResolver = null) where T : class
        {
            return RuntimeHelper.CreateService<T>(serviceResolver);
        }

        /// <summary>
        /// Used by CacheMetadata; the optional callback receives the repository data for the target
        /// being resolved.
        /// </summary>
        internal static TargetAnchorable Resolve(TargetAnchorable target, Action<IObjectRepositoryTargetData> getAdditionalData = null)
        {
            return RuntimeHelper.Resolve(target, getAdditionalData);
        }

        internal object GetAssociatedView() => _associatedView;

        internal void SetAssociatedView(object view) => _associatedView = view;
    }
}
