/*
 * Holds the mutable per-execution settings of a UI activity: delays, timeout, input method,
 * logging levels, scope data and the input element. The data-collection interface is served by
 * projecting from these same fields. Clone produces shallow copies with selected overrides. A
 * stopwatch started at construction lets GetExecuteTimeout shrink the timeout as time passes.
 */
using System.Activities;
using System.Diagnostics;
using UiPath.Core.Activities;
using UiPath.Robot.Activities.Api;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Activities;

using IUiElement = UiPath.Core.Activities.IUiElement;

internal class RuntimeContext : IRuntimeContext, IRuntimeDataCollectionContext
{
    public Activity? Activity { get; set; }
    public string? ActivityInstanceId { get; set; }

    /// <summary>
    /// Reports the activity type enum name, not the activity's class.
    /// </summary>
    string? IRuntimeDataCollectionContext.ActivityName => ActivityType.ToString();

    string? IRuntimeDataCollectionContext.ActivityDisplayName => Activity?.DisplayName;

    IUiNodeX? IRuntimeDataCollectionContext.InputNode => InputElement?.ToNodeX();

    public int DelayBefore { get; set; }
    public int DelayAfter { get; set; }
    public int Timeout { get; set; }

    public int ExecutionCounter { get; private set; }

    public int? InitWaitTime { get; private set; }
    public bool ContinueOnError { get; set; }
    /// <summary>
    /// True only when an input element is set and has a non-null node.
    /// </summary>
    public bool IsInputUiElementUsed => InputElement?.uiNode != null;

    public string? ScopeIdentifier => ApplicationRuntimeData?.Identifier;
    public IUiNodeX? ScopeNode => ApplicationRuntimeData?.MainWindow?.NodeX;
    public ITargetAnchorable? Target => (Activity as ITargetBase)?.Target;
    public IApplicationCardRuntimeData? ApplicationRuntimeData { get; set; }
    public ILogger? Logger { get; set; }
    public IUiElement? InputElement { get; set; }
    public InputMethod? InputMethod { get; set; }
    public bool IsHighlightEnabled { get; set; }
    public bool IsDebugMode { get; set; }
    public RuntimeLogLevel LogTargetSearch { get; set; }
    public RuntimeLogLevel LogSearchPerformance { get; set; }
    public bool LogSelectorClosestMatches { get; set; }
    public FocusNodeStrategy FocusNodeStrategy { get; set; } = FocusNodeStrategy.Semantics;
    /// <summary>
    /// True when no input method is set, when using Simulate or either window-messages method, or
    /// in background mode. Any other input method outside background mode gives false.
    /// </summary>
    public bool EnableMinimizedWindows => InputMethod is null or Enums.InputMethod.Simulate ||
                                          ApplicationRuntimeData?.IsBackgroundMode == true ||
                                          InputMethod is Enums.InputMethod.WindowMessages or Enums.InputMethod.CDPWindowMessages;
    public bool EnableVisibility { get; set; }
    public bool IsInputElementProvided { get; set; }
    public bool IsVerificationContext { get; set; }
    public bool IsLooseTarget { get; set; }
    public SelectionActivityType ActivityType { get; set; }
    /// <summary>
    /// True for every activity type except RecordingOpenBrowser.
    /// </summary>
    public bool EnsureBrowserMinPageLoadTimeout => ActivityType is not SelectionActivityType.RecordingOpenBrowser;
    public bool ThrowErrorIfNotFound { get; set; } = true;
    public bool WaitPrimaryUntilTimeout { get; set; }
    public bool AskAtRuntime { get; set; }
    public bool VerifyRetry { get; set; }
    public CacheMatchingMode? EnforcedCachingMode { get; set; }
    public NHealingAgentBehavior HealingAgentBehavior { get; set; }

    /// <summary>
    /// Because Stopwatch is a reference type, clones share this instance and measure from the
    /// original's creation.
    /// </summary>
    private readonly Stopwatch _createdAt = Stopwatch.StartNew();

    /// <summary>
    /// Remaining time is floored at 5000 ms and capped at Timeout. With Timeout 30000, 12000 ms
    /// elapsed gives 18000, and 28000 ms elapsed gives 5000. With Timeout 3000, the floor of 5000
    /// is capped back to 3000.
    /// </summary>
    public int GetExecuteTimeout()
    {
        var executeTimeout = Math.Max(5000, Timeout - (int)_createdAt.ElapsedMilliseconds);
        if (executeTimeout > Timeout) executeTimeout = Timeout;
        return executeTimeout;
    }

    /// <summary>
    /// Null arguments keep the current values, and unlisted members are copied shallowly. For
    /// applicationRuntimeData and inputElement, an Optional holding null clears the value, unlike
    /// passing null.
    /// </summary>
    public IRuntimeContext? Clone(
        int? delayBefore = null,
        int? delayAfter = null,
        SelectionActivityType? activityType = null,
        UiPath.UIAutomationCore.Optional<InputMethod?>? inputMethod = null,
        int? timeout = null,
        bool? throwErrorIfNotFound = null,
        bool? isVerificationContext = null,
        bool? isLooseTarget = null,
        UiPath.UIAutomationCore.Optional<IApplicationCardRuntimeData> applicationRuntimeData = null,
        UiPath.UIAutomationCore.Optional<IUiElement?> inputElement = null,
        int? executionCounter = null,
        int? InitWaitTime = null
    )
    {
        if (this.MemberwiseClone() is RuntimeContext ctx)
        {
            ctx.DelayBefore = delayBefore ?? DelayBefore;
            ctx.DelayAfter = delayAfter ?? DelayAfter;
            ctx.Timeout = timeout ?? Timeout;
            ctx.ActivityType = activityType ?? ActivityType;
            ctx.InputMethod = inputMethod ?? InputMethod;
            ctx.ThrowErrorIfNotFound = throwErrorIfNotFound ?? ThrowErrorIfNotFound;
            ctx.IsVerificationContext = isVerificationContext ?? IsVerificationContext;
            ctx.IsLooseTarget = isLooseTarget ?? IsLooseTarget;
            ctx.ApplicationRuntimeData = applicationRuntimeData == null ? ApplicationRuntimeData : applicationRuntimeData.Value;
            ctx.InputElement = inputElement == null ? InputElement : inputElement.Value;
            ctx.ExecutionCounter = executionCounter ?? ExecutionCounter;
            // The parameter shadows the property, so this. selects the property.
            ctx.InitWaitTime = InitWaitTime ?? this.InitWaitTime;
            return ctx;
        }
        return null;
    }
}
