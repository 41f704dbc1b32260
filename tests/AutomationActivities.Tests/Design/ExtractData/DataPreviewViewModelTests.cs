using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Design.ExtractData
{
    public class DataPreviewViewModelTests
    {
        [Fact]
        public void ThePreviewCountsTheRowsWithAValueOfEachColumnAndEmptiesOnEmptyData()
        {
            var preview = new DataPreviewViewModel(new DataExtractionService(null));

            // The second Price is whitespace only and does not count as a value. That gives Name
            // 2, Price 1, and MaxRows is the 2 rows.
            preview.LoadData("<Rows><Row><Name>a</Name><Price>1</Price></Row><Row><Name>b</Name><Price> </Price></Row></Rows>");

            Assert.Equal(2, preview.MaxRows);
            Assert.Equal(new[] { ("Name", 2), ("Price", 1) }, preview.Columns.Select(c => (c.ColumnName, c.RowsWithValue)));

            // An empty string clears the columns and resets MaxRows to 0.
            preview.LoadData(string.Empty);

            Assert.Equal(0, preview.MaxRows);
            Assert.Empty(preview.Columns);
        }
    }
}
