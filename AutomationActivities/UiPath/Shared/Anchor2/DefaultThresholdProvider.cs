namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// The thresholds by which an anchor's relation to its target is judged: how far two edges may
    /// be apart and still count as aligned, how much the angle between them may turn, and when an
    /// anchor is too far away. Searches that need looser or stricter relations override some of
    /// them.
    /// </summary>
    public class DefaultThresholdProvider
    {
        public static readonly DefaultThresholdProvider Instance = new DefaultThresholdProvider();

        /// <summary>Pixels by which the top and bottom edges of two elements side by side may differ for them to stand as fields of one line.</summary>
        public virtual double RelationAlignmentVerticalOverlap => 1;

        /// <summary>Share of the smaller side by which two elements must overlap to stand on one line or in one column.</summary>
        public virtual double AlignmentOverlapThreshold => 0.5;

        /// <summary>Degrees by which the angle from target to anchor may differ from the recorded one.</summary>
        public virtual double AngleMaxDeviation => 30;

        /// <summary>Pixels by which two edges may differ and still count as aligned.</summary>
        public virtual double AlignmentThreshold => 10;

        /// <summary>As <see cref="AlignmentThreshold"/>, for pages that reflow with the window.</summary>
        public virtual double ResponsiveAlignmentThreshold => 10;

        /// <summary>Share of the screen past which an anchor counts as far from its target.</summary>
        public virtual double IsFarAngleThreshold => 0.25;

        /// <summary>How many times the recorded distance an anchor may move away.</summary>
        public virtual double DistanceMaxScaleFactor => 1.5;
    }
}
