using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// One scraping pass of the driver, cut to the rows asked for: the first skipped rows are left
    /// out, and at most maxResults rows (0: all) are kept, of the data and of each column.
    /// </summary>
    internal class DataScrapingResult : IDataScrapingResult
    {
        private readonly UiDataScrapingResult _result;
        private readonly int _maxResults;
        private readonly int _skipped;

        public DataScrapingResult(UiDataScrapingResult result, int maxResults, int skipped)
        {
            _result = result;
            _maxResults = maxResults;
            _skipped = skipped;
        }

        /// <summary>The rows are the elements under the root of the driver's XML data.</summary>
        public string GetData()
        {
            var xmlData = _result.xmlData;
            if (string.IsNullOrWhiteSpace(xmlData) || (_skipped <= 0 && _maxResults <= 0))
            {
                return xmlData;
            }

            var document = XDocument.Parse(xmlData);
            var rows = document.Root.Elements().ToList();
            rows.Except(Cut(rows)).ToList().ForEach(row => row.Remove());
            return document.ToString(SaveOptions.DisableFormatting);
        }

        public IEnumerable<UiNodeX> GetColumn(int index) =>
            Cut(_result.GetColumn(index) ?? new UiNode[0]).Select(node => node == null ? null : new UiNodeX(node));

        private IEnumerable<T> Cut<T>(IEnumerable<T> rows)
        {
            var kept = rows.Skip(_skipped);
            return _maxResults > 0 ? kept.Take(_maxResults) : kept;
        }
    }
}
