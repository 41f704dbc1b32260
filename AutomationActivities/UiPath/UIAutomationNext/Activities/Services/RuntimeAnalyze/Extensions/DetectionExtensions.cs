/*
 * Maps analysis detections onto recovery records. It turns a best-target detection into a
 * RecoveredTarget, records popup detections as an external recovery with each one's recover type,
 * and tells whether a target detection was inferred by a high-confidence method.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class DetectionExtensions
{
    /// <summary>
    /// A null detection gives null. InferMethod collects the method name of every contributing
    /// detection, in order, as strings.
    /// </summary>
    public static RecoveredTarget? ToRecoveredTarget(this BestTargetDetection? targetDetection)
    {
        if (targetDetection == null)
            return null;

        return new RecoveredTarget
        {
            DetectionId = targetDetection.Target.Id,
            Target = targetDetection.Target.InferredTarget,
            UiNodeX = targetDetection.Target.NodeX,
            InferMethod = targetDetection.Detections.Select(m => m.InferMethod.ToString()).ToList(),
            TargetStatus = targetDetection.Target.TargetStatus,
            RecoveredTargetSource = targetDetection.Target.RecoveredTargetSource
        };
    }

    /// <summary>
    /// Replaces any earlier RecoveredExternally with one item per popup detection. Without a
    /// recovery result each item's type is Unknown. With one, each type comes from
    /// RecoveryResult.GetRecoverType, which also gives Unknown for detections not marked recovered.
    /// </summary>
    public static void SetRecoveredExternally(this RecoveryInfo? recoveryInfo, IEnumerable<DetectionBase> popupDetections, RecoveryResult? recoveryResult = null)
    {
        if (recoveryInfo == null)
            return;

        recoveryInfo.RecoveredExternally = new RecoveredExternally
        {
            Recoveries = popupDetections.Select(d => new RecoverExternalItem
            {
                DetectionId = d.Id, RecoverType = recoveryResult?.GetRecoverType(d) ?? InterferenceRecoverType.Unknown
            }).ToArray()
        };
    }
    
    /// <summary>
    /// TimeoutIssue, InvalidNode and Responsive are the infer methods treated as high confidence.
    /// </summary>
    private static readonly HashSet<NewTargetInferMethod> s_highConfidenceInferMethods =
    [
        NewTargetInferMethod.TimeoutIssue,
        NewTargetInferMethod.InvalidNode,
        NewTargetInferMethod.Responsive
    ];

    public static bool HasHighConfidenceInferMethod(this TargetDetection? bestTargetAnchorable)
    {
        // A null detection or an unset InferMethod counts as not high confidence.
        if (bestTargetAnchorable is not { InferMethod: not null })
            return false;

        return s_highConfidenceInferMethods.Contains(bestTargetAnchorable.InferMethod.Value);
    }
}
