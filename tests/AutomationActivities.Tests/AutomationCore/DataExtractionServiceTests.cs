using System.Data;
using System.Linq;
using UiPath.UIAutomationNext.Services;
using Xunit;
using DataColumn = UiPath.UIAutomationNext.Models.ExtractData.DataColumn;

namespace AutomationActivities.Tests.AutomationCore
{
    public class DataExtractionServiceTests
    {
        [Fact]
        public void ExtractedRowsAreImportedAndAddedUnderTheColumnsRenamedWithoutTheDeletedOnes()
        {
            var service = new DataExtractionService(null);
            var page = new DataTable();

            Assert.True(service.ImportXmlData(string.Empty, page));
            Assert.False(service.ImportXmlData("<extract><row><Column1>Pen</Column1><Column2>2</Column2></row><row><Column1>Ink</Column1><Column2>5</Column2></row></extract>", page));
            var target = new DataTable();
            target.Rows.Add(target.NewRow());
            service.ApplyColumnFormats(new[]
            {
                new DataColumn { ReferenceName = "Column1", Name = "Item" },
                new DataColumn { ReferenceName = "Column2", Name = "Price", IsDeleted = true },
            }, page, target);

            Assert.Equal(new[] { "Item" }, target.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "", "Pen", "Ink" }, target.Rows.Cast<DataRow>().Select(r => r["Item"].ToString()));
        }
    }
}
