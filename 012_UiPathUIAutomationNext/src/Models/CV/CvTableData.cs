using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// A table that computer vision found on a screenshot: where its columns start, from the left,
    /// and where its rows start, from the top, in the image's pixels.
    /// </summary>
    internal class CvTableData
    {
        public CvTableData(IEnumerable<int> columns, IEnumerable<int> rows)
        {
            Columns = columns.ToList();
            Rows = rows.ToList();
        }

        public List<int> Columns { get; }

        public List<int> Rows { get; }
    }
}
