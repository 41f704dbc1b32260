using System.Drawing;

namespace UiPath.Shared.Anchor2.ElementMatches
{
    /// <summary>
    /// A match at a fixed region with a fixed score; each kind of match sets its own priority.
    /// </summary>
    public abstract class ElementMatch : IElementMatch
    {
        protected ElementMatch(Rectangle region, double score)
        {
            Region = region;
            Score = score;
        }

        public Rectangle Region { get; }

        public double Score { get; }

        public abstract double Priority { get; }
    }
}
