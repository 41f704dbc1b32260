using System.Collections.Generic;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// One relation search: the recorded target and anchors with the regions found for each, the
    /// scale factors of design time and runtime, and the thresholds that judge the relations
    /// (those of design time and of similarity fall back to the relation ones, then to the defaults).
    /// </summary>
    public class Anchor2Container
    {
        public Anchor2Version Version { get; set; }

        public TargetInfo Target { get; set; }

        public IList<IAnchorInfo> Anchors { get; set; } = new List<IAnchorInfo>();

        public double DesignTimeScaleFactor { get; set; } = 1;

        public double RuntimeScaleFactor { get; set; } = 1;

        public bool IsResponsiveEnabled { get; set; }

        public DefaultThresholdProvider RelationThresholdProvider { get; set; }

        public DefaultThresholdProvider DesignTimeRelationThresholdProvider { get; set; }

        public DefaultThresholdProvider SimilarityThresholdProvider { get; set; }

        public void AddAnchor(IAnchorInfo anchor) => Anchors.Add(anchor);
    }
}
