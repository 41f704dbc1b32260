using System.Drawing;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// A region where a target or an anchor was found, with how well its content matched.
    /// </summary>
    public class Area
    {
        public Area(Rectangle region, double contentScore = 1)
        {
            Region = region;
            ContentScore = contentScore;
        }

        public Rectangle Region { get; }

        public double ContentScore { get; }
    }
}
