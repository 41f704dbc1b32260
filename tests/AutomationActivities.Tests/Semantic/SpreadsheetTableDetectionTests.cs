using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Sheets.v4.Data;
using Moq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.GoogleSheets.Detectors;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class SpreadsheetTableDetectionTests
    {
        [Fact]
        public async Task APasteFindsAOneColumnTableDownToItsLastRowBeyondTheFirstWindow()
        {
            // The header "Name" plus 59 items makes 60 rows, indices 0 to 59.
            var column = new[] { "Name" }.Concat(Enumerable.Range(1, 59).Select(i => $"Item {i}")).ToArray();
            var service = new Mock<IGoogleSheetsApiService>();
            // Any requested range is answered from the column. Rows past its end come back
            // missing, and only column 0 has values, so the table is one column wide.
            service.Setup(s => s.GetDataAsync(It.IsAny<IEnumerable<CellRange>>(), It.IsAny<bool>(), It.IsAny<CancellationToken>()))
                .Returns((IEnumerable<CellRange> ranges, bool _, CancellationToken _) => Task.FromResult(new Sheet
                {
                    Data = ranges.Select(r => new GridData
                    {
                        RowData = Enumerable.Range(r.Start.Row, System.Math.Max(0, System.Math.Min(r.Stop.Row, column.Length) - r.Start.Row))
                            .Select(row => new RowData { Values = r.Start.Column == 0 ? new List<CellData> { new() { FormattedValue = column[row] } } : null })
                            .ToList(),
                    }).ToList(),
                }));
            var selection = CellRange.SingleCell(0, 0, null);

            var detected = await new GoogleSheetsFloodFillDetector(service.Object, new Sheet(), selection).DetectTableAsync(Operation.Paste, CancellationToken.None);

            Assert.Equal((0, 1), (detected.Header.Start.Row, detected.Header.Stop.Row));
            // Stops are exclusive, as the header's (0, 1) shows. The last item sits at row 59, so
            // a stop of 60 means reading went on until no rows came back.
            Assert.Equal((1, 60), (detected.Table.Start.Row, detected.Table.Stop.Row));
        }
    }
}
