/*
 * These are two abstract workflow-activity bases with the same target-driven surface. They expose
 * designer arguments (timeouts, delays, target, input and output UI element, scope), answer
 * object-library content queries, and delegate runtime-context creation and element search to a
 * per-instance TargetCommonLogic. Services come lazily through RuntimeHelper from an optional
 * IServiceResolver, and the public parameterless constructors pass null. The non-generic base
 * leaves execution to subclasses, which combine PrepareRuntimeContext, the search helpers and
 * SetOutUiElement themselves. The generic base seals the async execute: it runs the subclass
 * ExecuteAsync, reports end or fault to a runtime activity monitor, and hands the result to
 * OnEndExecute when the activity resumes. ExecuteFromCodedWorkflowAsync runs the same core path
 * with telemetry and error filtering.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.SyncObjects;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;

namespace UiPath.UIAutomationNext.Activities;

[SyncObjectsMetadata(typeof(SyncTargetBaseMetadataProvider))]
[Browsable(false)]
public abstract class TargetNativeBase : ContinuableAsyncNativeActivity, ITargetBase, IHasObjectReferences, IHasSyncObjects
{
    /// <summary>
    /// Shared search and runtime-context logic, built once per activity instance from the same
    /// resolver as the lazy services below.
    /// </summary>
    private readonly TargetCommonLogic _targetCommonLogic;
    private readonly Lazy<IUiElementProviderService> _uiElementProvider;
    private readonly Lazy<IActivityValidationService> _activityValidation;

    protected TargetNativeBase()
        : this(null)
    {
    }

    /// <summary>
    /// Reading _activityValidation.Value here forces that lazy service at construction, so
    /// validation constraints are attached to Constraints before the activity is ever cached or
    /// run.
    /// </summary>
    internal TargetNativeBase(IServiceResolver serviceResolver)
    {
        _targetCommonLogic = new TargetCommonLogic(serviceResolver);
        _uiElementProvider = RuntimeHelper.CreateService<IUiElementProviderService>(serviceResolver);
        _activityValidation = RuntimeHelper.CreateService<IActivityValidationService>(serviceResolver);
        foreach (var constraint in _activityValidation.Value.GetConstraints(this))
            Constraints.Add(constraint);
    }

    [LocalizedCategory("CategoryCommon")]
    [LocalizedDisplayName("PropertyTimeout")]
    [LocalizedDescription("PropertyTimeoutDescription")]
    [NextArgumentSetting("Timeout")]
    [DefaultValue(null)]
    public virtual InArgument<double> Timeout { get; set; }

    [LocalizedCategory("CategoryCommon")]
    [LocalizedDisplayName("PropertyDelayAfter")]
    [LocalizedDescription("PropertyDelayAfterDescription")]
    [NextArgumentSetting("DelayAfter")]
    [DefaultValue(null)]
    public virtual InArgument<double> DelayAfter { get; set; }

    [LocalizedCategory("CategoryCommon")]
    [LocalizedDisplayName("PropertyDelayBefore")]
    [LocalizedDescription("PropertyDelayBeforeDescription")]
    [NextArgumentSetting("DelayBefore")]
    [DefaultValue(null)]
    public InArgument<double> DelayBefore { get; set; }

    [LocalizedCategory("CategoryInput")]
    [LocalizedDisplayName("PropertyTarget")]
    [LocalizedDescription("PropertyTargetDescription")]
    [DefaultValue(null)]
    public TargetAnchorable Target { get; set; }

    [LocalizedCategory("CategoryCommon")]
    [LocalizedDisplayName("PropertyContinueOnError")]
    [LocalizedDescription("PropertyContinueOnErrorDescription")]
    [DefaultValue(null)]
    public override InArgument<bool> ContinueOnError { get; set; }

    [LocalizedCategory("CategoryInputOutputElement")]
    [LocalizedDisplayName("PropertyInUIElement")]
    [LocalizedDescription("PropertyInUIElementDescription")]
    [DefaultValue(null)]
    public virtual InArgument<UiElement> InUiElement { get; set; }

    [LocalizedCategory("CategoryInputOutputElement")]
    [LocalizedDisplayName("PropertyOutUIElement")]
    [LocalizedDescription("PropertyOutUIElementDescription")]
    [DefaultValue(null)]
    public virtual OutArgument<UiElement> OutUiElement { get; set; }

    /// <summary>
    /// Together with InScope, this feeds GetScopeIdentityByKey, which ties the activity to an
    /// enclosing scope.
    /// </summary>
    [ScopeIdentifier]
    [Browsable(false)]
    [DefaultValue(null)]
    public string ScopeIdentifier { get; set; }

    [Browsable(false)]
    [DefaultValue(null)]
    public InArgument<object> InScope { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool RequiresInitialization { get; set; }

    [Browsable(false)]
    [DefaultValue(NActivityVersion.V1)]
    public NActivityVersion Version { get; set; }

    /// <summary>
    /// Builds the identity from the InScope argument and ScopeIdentifier, plus their property names
    /// so the caller can refer back to the exact properties that hold them.
    /// </summary>
    public ScopeIdentity GetScopeIdentityByKey(string key) =>
        new()
        {
            InScope = InScope,
            ScopeIdentifier = ScopeIdentifier,
            InScopePropertyName = nameof(InScope),
            ScopeIdentifierPropertyName = nameof(ScopeIdentifier)
        };

    [RefreshProperties(RefreshProperties.Repaint)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ForceRefreshView { get; set; }

    /// <summary>
    /// Virtual here, so subclasses can add references beyond those found in Target.
    /// </summary>
    public virtual IReadOnlyList<string> GetObjectReferences()
    {
        return HasObjectReferences.GetReferences(Target);
    }

    public IReadOnlyList<string> GetSupportedContent()
    {
        return ObjectRepositoryTargetData.CompatibleContentNames;
    }

    public bool HasContent()
    {
        // Returns false when no Target is set, because the null-conditional result is compared
        // with true.
        return Target?.HasObjectLibraryContent() == true;
    }

    string ITargetBase.DisplayName { get => base.DisplayName; set => base.DisplayName = value; }

    /// <summary>
    /// Target is replaced by its resolved form before anything registers its arguments, and
    /// LoadObjectRepositoryData is passed as the callback so subclasses can read repository data
    /// during resolution. Target.CacheMetadata then runs on the resolved instance.
    /// </summary>
    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        Target = Target.Resolve(LoadObjectRepositoryData);
        base.CacheMetadata(metadata);
        Target?.CacheMetadata(metadata);
        _activityValidation.Value?.Validate(metadata, this);
    }

    /// <summary>
    /// Returns false only for runtime governance exceptions and true for every other exception.
    /// </summary>
    protected override bool IsContinuableException(Exception ex) => !ex.IsRuntimeGovernanceException();

    /// <summary>
    /// A no-op hook that subclasses override to consume object repository data when Target is
    /// resolved in CacheMetadata.
    /// </summary>
    internal virtual void LoadObjectRepositoryData(IObjectRepositoryData repositoryData)
    {
    }

    /// <summary>
    /// Background mode is applied to the context just created, so every search that receives this
    /// context runs under that mode. Callers that need a plain context use GetRuntimeContext
    /// instead.
    /// </summary>
    internal IRuntimeContext PrepareRuntimeContext(IActivityContextWrapper context, CancellationToken token)
    {
        var runtimeContext = GetRuntimeContext(context);
        _targetCommonLogic.ApplyBackgroundMode(runtimeContext, token);
        return runtimeContext;
    }

    internal void ResolveTargetArguments(IArgumentTarget target, IActivityContextWrapper context)
    {
        _targetCommonLogic.ResolveTargetArguments(target, context);
    }

    internal IRuntimeContext GetRuntimeContext(IActivityContextWrapper context)
    {
        // The request comes from an extension on this activity, so the context reflects this
        // activity's own settings.
        return _targetCommonLogic.GetRuntimeContext(context, this.GetDefaultRuntimeContextRequest());
    }

    internal Task<IUiNodeX> SearchNodeAsync(IRuntimeContext runtimeContext, CancellationToken token)
    {
        return SearchNodeAsync(runtimeContext, Target, token);
    }

    internal Task<IUiNodeX> SearchFocusedNodeAsync(IRuntimeContext runtimeContext, CancellationToken token)
    {
        return _targetCommonLogic.SearchFocusedNodeAsync(runtimeContext, token);
    }

    internal Task<ISearchResult> SearchAsync(IRuntimeContext runtimeContext, CancellationToken token) =>
        _targetCommonLogic.GetSearchResultAsync(runtimeContext, Target, token);

    internal Task<ISearchResult> SearchAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token) =>
        _targetCommonLogic.GetSearchResultAsync(runtimeContext, target, token);

    /// <summary>
    /// Returns null when the search yields no result or the result has no target, rather than
    /// throwing.
    /// </summary>
    internal async Task<IUiNodeX> SearchNodeAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token)
    {
        var searchResult = await _targetCommonLogic.GetSearchResultAsync(runtimeContext, target, token);
        return searchResult?.Target?.UiNode;
    }

    /// <summary>
    /// Does nothing when OutUiElement is unbound. Otherwise an element already held by the runtime
    /// context takes precedence, and a new element is created from outNodeX only when there is
    /// none. If the provider is null, null is written to the argument.
    /// </summary>
    internal void SetOutUiElement(ActivityContext context, IRuntimeContext runtimeContext, IUiNodeX outNodeX)
    {
        if (OutUiElement is not { } outArgument)
            return;
        var outUiElement = runtimeContext.InputElement ?? _uiElementProvider.Value?.Create(outNodeX);
        context.SetArgumentValue(outArgument, outUiElement);
    }
}

/// <summary>
/// Result-returning counterpart of TargetNativeBase with the same target surface. Its sealed
/// execute pipeline reports to the runtime activity monitor and sets OutUiElement from the
/// ActivityResult after resumption.
/// </summary>
[SyncObjectsMetadata(typeof(SyncTargetBaseMetadataProvider))]
[Browsable(false)]
public abstract class TargetNativeBaseWithResult<TResult> : ContinuableAsyncNativeActivity<TResult>, ITargetBase, IHasObjectReferences, IHasSyncObjects
{
    protected TargetNativeBaseWithResult()
        : this(null)
    {
    }

    /// <summary>
    /// Unlike the non-generic base, this also creates the runtime activity monitor service, which
    /// ExecuteActivityAsync and ActivityStart use.
    /// </summary>
    internal TargetNativeBaseWithResult(IServiceResolver serviceResolver)
    {
        _targetCommonLogic = new TargetCommonLogic(serviceResolver);
        _uiElementProvider = RuntimeHelper.CreateService<IUiElementProviderService>(serviceResolver);
        _activityValidation = RuntimeHelper.CreateService<IActivityValidationService>(serviceResolver);
        _runtimeActivityMonitorService = RuntimeHelper.CreateService<IRuntimeActivityMonitorService>(serviceResolver);
        foreach (var constraint in _activityValidation.Value.GetConstraints(this))
            Constraints.Add(constraint);
    }

    [LocalizedCategory("CategoryCommon")]
    [LocalizedDisplayName("PropertyTimeout")]
    [LocalizedDescription("PropertyTimeoutDescription")]
    [NextArgumentSetting("Timeout")]
    [DefaultValue(null)]
    public virtual InArgument<double> Timeout { get; set; }

    [LocalizedCategory("CategoryCommon")]
    [LocalizedDisplayName("PropertyDelayAfter")]
    [LocalizedDescription("PropertyDelayAfterDescription")]
    [NextArgumentSetting("DelayAfter")]
    [DefaultValue(null)]
    public virtual InArgument<double> DelayAfter { get; set; }

    [LocalizedCategory("CategoryCommon")]
    [LocalizedDisplayName("PropertyDelayBefore")]
    [LocalizedDescription("PropertyDelayBeforeDescription")]
    [NextArgumentSetting("DelayBefore")]
    [DefaultValue(null)]
    public InArgument<double> DelayBefore { get; set; }

    [LocalizedCategory("CategoryInput")]
    [LocalizedDisplayName("PropertyTarget")]
    [LocalizedDescription("PropertyTargetDescription")]
    [DefaultValue(null)]
    public TargetAnchorable Target { get; set; }

    [LocalizedCategory("CategoryCommon")]
    [LocalizedDisplayName("PropertyContinueOnError")]
    [LocalizedDescription("PropertyContinueOnErrorDescription")]
    [DefaultValue(null)]
    public override InArgument<bool> ContinueOnError { get; set; }

    [LocalizedCategory("CategoryInputOutputElement")]
    [LocalizedDisplayName("PropertyInUIElement")]
    [LocalizedDescription("PropertyInUIElementDescription")]
    [DefaultValue(null)]
    public virtual InArgument<UiElement> InUiElement { get; set; }

    [LocalizedCategory("CategoryInputOutputElement")]
    [LocalizedDisplayName("PropertyOutUIElement")]
    [LocalizedDescription("PropertyOutUIElementDescription")]
    [DefaultValue(null)]
    public virtual OutArgument<UiElement> OutUiElement { get; set; }

    [ScopeIdentifier]
    [Browsable(false)]
    [DefaultValue(null)]
    public string ScopeIdentifier { get; set; }

    [Browsable(false)]
    [DefaultValue(null)]
    public InArgument<object> InScope { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool RequiresInitialization { get; set; }

    [Browsable(false)]
    [DefaultValue(NActivityVersion.V1)]
    public NActivityVersion Version { get; set; }

    public ScopeIdentity GetScopeIdentityByKey(string key) =>
        new()
        {
            InScope = InScope,
            ScopeIdentifier = ScopeIdentifier,
            InScopePropertyName = nameof(InScope),
            ScopeIdentifierPropertyName = nameof(ScopeIdentifier)
        };

    [RefreshProperties(RefreshProperties.Repaint)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ForceRefreshView { get; set; }

    /// <summary>
    /// Not virtual here, unlike in TargetNativeBase.
    /// </summary>
    public IReadOnlyList<string> GetObjectReferences()
    {
        return HasObjectReferences.GetReferences(Target);
    }

    public IReadOnlyList<string> GetSupportedContent()
    {
        return ObjectRepositoryTargetData.CompatibleContentNames;
    }

    public bool HasContent()
    {
        return Target?.HasObjectLibraryContent() == true;
    }

    /// <summary>
    /// Subclasses do their work here. The returned ActivityResult's Node and RuntimeContext are
    /// what SetOutUiElement later reads, and a null result leaves OutUiElement untouched.
    /// </summary>
    internal abstract Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken);

    /// <summary>
    /// Unlike the non-generic base, base.CacheMetadata runs before Target is resolved, and Resolve
    /// gets no repository-data callback. Target is still reassigned before its own CacheMetadata,
    /// so the resolved instance registers its arguments.
    /// </summary>
    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);
        Target = Target.Resolve();
        Target?.CacheMetadata(metadata);
        _activityValidation.Value?.Validate(metadata, this);
    }

    protected override bool IsContinuableException(Exception ex) => !ex.IsRuntimeGovernanceException();

    /// <summary>
    /// Sealed, so every subclass goes through ExecuteActivityAsync and its monitor reporting. The
    /// awaited result is captured by the local function, so OnEndExecute runs with the context
    /// supplied on resumption, not the one passed in here.
    /// </summary>
    protected sealed override async Task<Action<NativeActivityContext>> ExecuteAsync(NativeActivityContext context, CancellationToken cancellationToken)
    {
        var contextWrapper = context.AsWrapper();
        ActivityResult result = await ExecuteActivityAsync(contextWrapper, cancellationToken);
        void ResumeAction(NativeActivityContext resumeContext)
        {
            OnEndExecute(resumeContext, result);
        }
        return ResumeAction;
    }

    /// <summary>
    /// ContinueOnError is read before any work, so its value is fixed even if execution fails.
    /// Telemetry is sent on both the success and the failure path.
    /// </summary>
    internal async Task<ActivityResult> ExecuteFromCodedWorkflowAsync(IActivityContextWrapper contextWrapper, CancellationToken cancellationToken)
    {
        var continueOnError = contextWrapper.Get(ContinueOnError);
        var telemetry = CreateTelemetryOperation(null, true);
        try
        {
            var result = await ExecuteActivityAsync(contextWrapper, cancellationToken);
            telemetry?.Send();
            return result;
        }
        catch (Exception ex)
        {
            telemetry?.SendWithException(ex);
            // A skip is not an error for the caller: it yields a null result, as a skipped run
            // does in ExecuteActivityAsync.
            if (ex is SkipActivityException)
                return null;
            // When IsRuntimeThrowable says not to throw for this ContinueOnError value, the
            // failure is swallowed and null returned; otherwise the original exception is rethrown
            // with its stack intact.
            if (!ex.IsRuntimeThrowable(continueOnError)) 
                return null;
            throw;
        }
    }
    
    /// <summary>
    /// The catch block covers both ExecuteAsync and ActivityEndAsync, so a failure in the end
    /// report is also reported as a fault.
    /// </summary>
    private async Task<ActivityResult> ExecuteActivityAsync(IActivityContextWrapper contextWrapper, CancellationToken cancellationToken)
    {
        var activityInstanceId = contextWrapper.ActivityInstanceId;
        try
        {
            var result = await ExecuteAsync(contextWrapper, cancellationToken);
            await _runtimeActivityMonitorService.Value.ActivityEndAsync(activityInstanceId, cancellationToken);
            return result;
        }
        catch (Exception e)
        {
            try
            {
                // The monitor can turn a fault into a skip by throwing SkipActivityException,
                // which makes this method return null instead of failing. Any other exception
                // thrown by the monitor propagates in place of the original one.
                await _runtimeActivityMonitorService.Value.ActivityFaultedAsync(activityInstanceId, e, cancellationToken);
            }
            catch (Exception ex) when (ex is SkipActivityException)
            {
                return null;
            }
            // Rethrows the original exception from ExecuteAsync or ActivityEndAsync when the
            // monitor accepted the fault report without skipping.
            throw;
        }
    }

    /// <summary>
    /// Handles post-execution activity operations
    /// </summary>
    internal virtual void OnEndExecute(NativeActivityContext context, ActivityResult result)
    {
        // Set the OutUiElement argument
        SetOutUiElement(context, result);
    }

    /// <summary>
    /// Same as in TargetNativeBase: background mode is applied to the freshly built context before
    /// it is handed to any search.
    /// </summary>
    internal IRuntimeContext PrepareRuntimeContext(IActivityContextWrapper context, CancellationToken token)
    {
        var runtimeContext = GetRuntimeContext(context);
        _targetCommonLogic.ApplyBackgroundMode(runtimeContext, token);
        return runtimeContext;
    }

    internal IRuntimeContext GetRuntimeContext(IActivityContextWrapper context)
    {
        return _targetCommonLogic.GetRuntimeContext(context, this.GetDefaultRuntimeContextRequest());
    }

    internal Task<IUiNodeX> SearchNodeAsync(IRuntimeContext runtimeContext, CancellationToken token)
    {
        return SearchNodeAsync(runtimeContext, Target, token);
    }

    internal Task<IUiNodeX> SearchFocusedNodeAsync(IRuntimeContext runtimeContext, CancellationToken token)
    {
        return _targetCommonLogic.SearchFocusedNodeAsync(runtimeContext, token);
    }

    internal Task<ISearchResult> SearchAsync(IRuntimeContext runtimeContext, CancellationToken token) =>
        _targetCommonLogic.GetSearchResultAsync(runtimeContext, Target, token);

    /// <summary>
    /// Yields null when either the search result or its target is missing, so callers must check
    /// before using the node.
    /// </summary>
    internal async Task<IUiNodeX> SearchNodeAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token)
    {
        var searchResult = await _targetCommonLogic.GetSearchResultAsync(runtimeContext, target, token);
        return searchResult?.Target?.UiNode;
    }

    /// <summary>
    /// Start notification to the same monitor that ExecuteActivityAsync informs of the end or fault
    /// of that run.
    /// </summary>
    internal void ActivityStart(IRuntimeDataCollectionContext runtimeContext, IActivityData activityData)
    {
        _runtimeActivityMonitorService.Value.ActivityStart(runtimeContext, activityData);
    }

    /// <summary>
    /// Unlike the non-generic version, a null result or a result without a Node leaves OutUiElement
    /// untouched. This covers runs that were skipped and returned null.
    /// </summary>
    private void SetOutUiElement(ActivityContext context, ActivityResult activityResult)
    {
        if (activityResult?.Node == null)
            return;

        if (OutUiElement is not { } outArgument)
            return;

        // An element held by the result's runtime context is preferred over creating a new one
        // from the found node.
        var outUiElement = activityResult.RuntimeContext.InputElement ?? _uiElementProvider.Value?.Create(activityResult.Node);

        context.SetArgumentValue(outArgument, outUiElement);
    }

    string ITargetBase.DisplayName { get => base.DisplayName; set => base.DisplayName = value; }

    /// <summary>
    /// Service fields are declared after their use, at the end of the class. They are assigned only
    /// in the internal constructor.
    /// </summary>
    private readonly TargetCommonLogic _targetCommonLogic;
    private readonly Lazy<IUiElementProviderService> _uiElementProvider;
    private readonly Lazy<IActivityValidationService> _activityValidation;
    private readonly Lazy<IRuntimeActivityMonitorService> _runtimeActivityMonitorService;
}
