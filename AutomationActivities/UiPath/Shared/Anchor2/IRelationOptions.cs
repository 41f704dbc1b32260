namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// How a relation is measured: the factors taken into account, whether the page reflows with
    /// the window, and the thresholds that judge alignment.
    /// </summary>
    public interface IRelationOptions
    {
        PositionFactors Factors { get; }

        bool IsResponsiveEnabled { get; }

        DefaultThresholdProvider Provider { get; }
    }
}
