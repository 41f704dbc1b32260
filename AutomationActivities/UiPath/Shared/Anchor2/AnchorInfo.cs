using System.Collections.Generic;
using System.Drawing;

namespace UiPath.Shared.Anchor2
{
    public class AnchorInfo : TargetInfo, IAnchorInfo
    {
        /// <summary>
        /// Starts with no found regions; they are added through AddMatch or AddMatches.
        /// </summary>
        public AnchorInfo(Rectangle designTimeRegion, AnchorType type)
            : base(designTimeRegion)
        {
            Type = type;
        }

        public AnchorInfo(Rectangle designTimeRegion, IEnumerable<Area> matches, AnchorType type)
            : this(designTimeRegion, type)
        {
            AddMatches(matches);
        }

        public AnchorType Type { get; }
    }
}
