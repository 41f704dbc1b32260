using System.Drawing;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// Where a computer vision match is looked up among the page elements.
    /// </summary>
    internal static class CVMatchHelper
    {
        /// <summary>
        /// The center of the match's region: the point the elements standing for it must cover.
        /// </summary>
        public static Point GetCenterForDb(Rectangle region) =>
            new Point(region.Left + region.Width / 2, region.Top + region.Height / 2);
    }
}
