using System.Collections.Generic;
using System.Drawing;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// The target as recorded, with the regions where it may be found now.
    /// </summary>
    public class TargetInfo
    {
        private readonly List<Area> _matches = new List<Area>();

        public TargetInfo(Rectangle designTimeRegion)
        {
            DesignTimeRegion = designTimeRegion;
        }

        public Rectangle DesignTimeRegion { get; }

        public IReadOnlyList<Area> Matches => _matches;

        public void AddMatch(Rectangle region) => _matches.Add(new Area(region));

        public void AddMatches(IEnumerable<Area> areas) => _matches.AddRange(areas);
    }
}
