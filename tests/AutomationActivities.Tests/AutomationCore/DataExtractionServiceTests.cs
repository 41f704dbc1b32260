using System.Collections.Generic;
using System.Data;
using System.Linq;
using UiPath;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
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

        [Fact]
        public void AColumnOfTwoElementsIsReadFromTheirSelectorsUnderTheElementThatHoldsThemBoth()
        {
            var start = new DriverStart();
            var list = new StandInUiNode("ctrl", new Dictionary<string, string> { ["role"] = "list" });
            var first = new StandInUiNode("ctrl", new Dictionary<string, string> { ["name"] = "Pen" });
            var second = new StandInUiNode("ctrl", new Dictionary<string, string> { ["name"] = "Ink" });
            start.Window.Add(list.Add(first).Add(second));
            IUiNodeX target = null;

            var metadata = new DataExtractionService(null).GetMetadata(new[]
            {
                new ColumnData { FirstElement = new UiNodeX(first), SecondElement = new UiNodeX(second), Name = "Item", Name2 = "Link", ExtractUrl = true },
            }, ref target);

            Assert.Same(list, target.AsDriver());
            Assert.Equal("<extract><column exact=\"1\" name=\"Item\" attr=\"text\"><ctrl name=\"Pen\" /><ctrl name=\"Ink\" /></column>"
                + "<column exact=\"1\" name=\"Link\" attr=\"href\"><ctrl name=\"Pen\" /><ctrl name=\"Ink\" /></column></extract>", metadata);
        }

        [Fact]
        public void AScrapingPassKeepsTheRowsAfterTheSkippedOnesUpToTheLimitOfTheDataAndOfEachColumn()
        {
            var nodes = new UiNode[] { new StandInUiNode("ctrl", null), new StandInUiNode("ctrl", null), new StandInUiNode("ctrl", null) };
            var result = new DataScrapingResult(new DriverResult("<extract><row><a>1</a></row><row><a>2</a></row><row><a>3</a></row></extract>", nodes), maxResults: 1, skipped: 1);

            Assert.Equal("<extract><row><a>2</a></row></extract>", result.GetData());
            Assert.Equal(new[] { nodes[1] }, result.GetColumn(0).Select(n => n.AsDriver()));
        }

        /// <summary>What the driver gives back of a scraping pass: the rows and the elements of each column.</summary>
        private class DriverResult : UiDataScrapingResult
        {
            private readonly UiNode[] _column;

            public DriverResult(string xmlData, UiNode[] column)
            {
                this.xmlData = xmlData;
                _column = column;
            }

            public string xmlData { get; }

            public UiNode[] GetColumn(int index) => _column;
        }
    }
}
