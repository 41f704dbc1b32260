namespace UiPath.Shared.Anchor2
{
    public class RelationOptions : IRelationOptions
    {
        /// <summary>
        /// The defaults match Create without options: all factors, default thresholds and no
        /// reflow.
        /// </summary>
        public PositionFactors Factors { get; set; } = PositionFactors.All;

        public bool IsResponsiveEnabled { get; set; }

        public DefaultThresholdProvider Provider { get; set; } = DefaultThresholdProvider.Instance;
    }
}
