using System.Activities;

using UiPath.Core.Activities;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Activities;

using IUiElement = UiPath.Core.Activities.IUiElement;

/// <summary>
/// Defines an object context override base
/// </summary>
internal interface IRuntimeContext : IRuntimeDataCollectionContext
{
    /// <summary>
    /// The per-run settings an activity uses while finding and acting on targets.
    /// </summary>
    Activity Activity { get; }

    SelectionActivityType ActivityType { get; }

    /// <summary>
    /// Nullable, so no input method can be chosen here.
    /// </summary>
    InputMethod? InputMethod { get; }

    IApplicationCardRuntimeData ApplicationRuntimeData { get; set; }
    
    ILogger Logger { get; }

    IUiElement InputElement { get; }

    FocusNodeStrategy FocusNodeStrategy { get; }

    bool IsHighlightEnabled { get; }

    bool IsDebugMode { get; }

    RuntimeLogLevel LogTargetSearch { get; }
    RuntimeLogLevel LogSearchPerformance { get; }

    bool LogSelectorClosestMatches { get; set; }

    bool EnableMinimizedWindows { get; }

    bool EnableVisibility { get; }

    /// <summary>
    /// Settable, so a caller can make a missing target return silently.
    /// </summary>
    bool ThrowErrorIfNotFound { get; set; }
    
    bool IsInputElementProvided { get; }

    bool IsVerificationContext { get; }

    bool IsLooseTarget { get; }
    
    bool EnsureBrowserMinPageLoadTimeout { get; }
    
    bool WaitPrimaryUntilTimeout { get; }

    /// <summary>Milliseconds; a search made later in the run gets what is left of it.</summary>
    new int Timeout { get; set; }

    /// <summary>
    /// How many times the activity has run its action in this context; a verification retry
    /// starts again from 0.
    /// </summary>
    int ExecutionCounter { get; }

    /// <summary>
    /// The longest the activity waits for its target before the action, in milliseconds; null
    /// leaves the wait to the timeout.
    /// </summary>
    int? InitWaitTime { get; }

    new int DelayBefore { get; set; }

    bool AskAtRuntime { get; set; }

    bool VerifyRetry { get; set; }

    /// <summary>
    /// Use this caching mode always that it is present in a SearchAsync operation
    /// </summary>
    public CacheMatchingMode? EnforcedCachingMode { get; set; }

    /// <summary>
    /// The timeout used for execution; its unit is not stated here.
    /// </summary>
    int GetExecuteTimeout();

    /// <summary>
    /// Null arguments keep the current values; Optional arguments can set null explicitly, for
    /// example clearing InputElement.
    /// </summary>
    IRuntimeContext Clone(
        int? delayBefore = null,
        int? delayAfter = null,
        SelectionActivityType? activityType = null,
        Optional<InputMethod?> inputMethod = null,
        int? timeout = null,
        bool? throwErrorIfNotFound = null,
        bool? isVerificationContext = null,
        bool? isLooseTarget = null,
        Optional<IApplicationCardRuntimeData> applicationRuntimeData = null,
        Optional<IUiElement> inputElement = null,
        int? executionCounter = null,
        int? InitWaitTime = null);
}
