/*
 * Provides anchor-relation thresholds for recovery by overriding six values of the default
 * provider and inheriting all others unchanged.
 */
using UiPath.Shared.Anchor2;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class RecoveryRelationThresholdProvider : DefaultThresholdProvider
{
    /// <summary>
    /// One shared instance is enough because every override returns a fixed constant and the class
    /// holds no state.
    /// </summary>
    public static readonly RecoveryRelationThresholdProvider Instance = new RecoveryRelationThresholdProvider();

    #region ANCHORTHRESOLD

    public override double RelationAlignmentVerticalOverlap => 2;

    public override double AlignmentOverlapThreshold => 0.7;

    public override double AngleMaxDeviation => 70;

    public override double AlignmentThreshold => 20;

    public override double ResponsiveAlignmentThreshold => 20;

    public override double IsFarAngleThreshold => 0.4;

    #endregion
}
