/*
 * Holds the inputs for a target enhancer. Two are required: the failed target and the matched
 * detection. Options, activity variables and application runtime data are optional.
 */
using System.Collections.Generic;

using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class ActivityRecoveredTargetEnhancerRequest
{
    public TargetEnhancerOptions Options { get; init; }

    public required ITargetAnchorable FailedTarget { get; init; }

    public required TargetDetection MatchedTarget { get; init; }

    public IReadOnlyDictionary<string, object> ActivityVariables { get; init; }

    public IApplicationCardRuntimeData ApplicationRuntimeData { get; init; }
}
