using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// The screen area of an application: its main area plus the areas added to it, one of which
    /// may be the top-most one.
    /// </summary>
    public class CombinedArea
    {
        private readonly List<RectangleF> _areas = new List<RectangleF>();

        public CombinedArea(RectangleF mainArea)
        {
            MainArea = mainArea;
            _areas.Add(mainArea);
        }

        public RectangleF MainArea { get; }

        /// <summary>The main area first, then the ones added, in order.</summary>
        public IReadOnlyList<RectangleF> Areas => _areas;

        public RectangleF TopMostArea { get; private set; }

        /// <summary>The smallest rectangle that holds all the areas.</summary>
        public RectangleF UnionArea => _areas.Aggregate(RectangleF.Union);

        public bool IsVisible { get; set; }

        /// <summary>
        /// True when no area covers anything.
        /// </summary>
        public bool IsEmpty => _areas.All(a => a.IsEmpty);

        public void Add(RectangleF area, bool isTopMost)
        {
            _areas.Add(area);
            if (isTopMost)
            {
                TopMostArea = area;
            }
        }

        public bool Contains(RectangleF area)
        {
            return _areas.Any(a => a.Contains(area));
        }
    }
}
