using System.Drawing;
using UiPath.Shared.Anchor2.ElementMatches;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// A match of a table found by computer vision, with the table's cells as the analysis read them.
    /// </summary>
    internal class CVTableElementMatch : ElementMatch
    {
        public CVTableElementMatch(Rectangle region, double score, CvTableData table)
            : base(region, score)
        {
            Table = table;
        }

        public CvTableData Table { get; }
    }
}
