using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// A table that computer vision found on a screenshot: where its columns start, from the left,
    /// and where its rows start, from the top, in the image's pixels; the region it covers, and the
    /// words read within it.
    /// </summary>
    internal class CvTableData
    {
        /// <summary>The region of the table in the image.</summary>
        public Rectangle ClientRegion;

        /// <summary>The region of the table on the screen, once moved by where the image was taken.</summary>
        public Rectangle AbsoluteRegion;

        /// <summary>The region of the table in the image, as the semantic extraction names it.</summary>
        public Rectangle Area => ClientRegion;

        public CvTableData(IEnumerable<int> columns, IEnumerable<int> rows)
            : this(columns, rows, 1, null, null)
        {
        }

        /// <param name="scaleFactor">The factor the column and row positions are multiplied by.</param>
        /// <param name="region">The region of the table; without one, the columns and rows span it.</param>
        public CvTableData(IEnumerable<int> columns, IEnumerable<int> rows, double scaleFactor, Rectangle? region, IEnumerable<WordInfoModel> words)
        {
            Columns = columns.Select(c => (int)Math.Round(c * scaleFactor)).ToList();
            Rows = rows.Select(r => (int)Math.Round(r * scaleFactor)).ToList();
            ClientRegion = region ?? (Columns.Count > 0 && Rows.Count > 0
                ? Rectangle.FromLTRB(Columns.First(), Rows.First(), Columns.Last(), Rows.Last())
                : Rectangle.Empty);
            AbsoluteRegion = ClientRegion;
            Words = words?.ToList() ?? new List<WordInfoModel>();
        }

        public List<int> Columns { get; }

        public List<int> Rows { get; }

        public int Top => ClientRegion.Top;

        public int Height => ClientRegion.Height;

        public IReadOnlyList<WordInfoModel> Words { get; private set; }

        /// <summary>What computer vision reported of the table besides its lines, carried along with it.</summary>
        public string CvInformation { get; set; }

        /// <summary>Keeps the words that lie within the table.</summary>
        public void UseWords(IEnumerable<WordInfoModel> words)
        {
            Words = words?.Where(w => ClientRegion.IntersectsWith(w.Region)).ToList() ?? new List<WordInfoModel>();
        }
    }
}
