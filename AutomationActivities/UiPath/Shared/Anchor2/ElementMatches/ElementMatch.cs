using System.Drawing;

namespace UiPath.Shared.Anchor2.ElementMatches
{
    /// <summary>
    /// A match at a fixed region with a score that a later ranking may replace; a match of a
    /// region alone has no priority, each kind of match with more to it sets its own.
    /// </summary>
    public class ElementMatch : IElementMatch
    {
        public ElementMatch(Rectangle region, double score)
        {
            Region = region;
            Score = score;
        }

        public Rectangle Region { get; private set; }

        public double Score { get; set; }

        public virtual double Priority => 0;

        public void Offset(Point offset)
        {
            var region = Region;
            region.Offset(offset);
            Region = region;
        }
    }
}
