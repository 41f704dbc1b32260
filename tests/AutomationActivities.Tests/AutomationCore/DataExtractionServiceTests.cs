using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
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
            var service = RuntimeServiceResolver.Get<IDataExtractionService>();
            var page = new DataTable();

            // The assertions expect true for empty input and false for XML that holds two rows.
            Assert.True(service.ImportXmlData(string.Empty, page));
            Assert.False(service.ImportXmlData("<extract><row><Column1>Pen</Column1><Column2>2</Column2></row><row><Column1>Ink</Column1><Column2>5</Column2></row></extract>", page));
            var target = new DataTable();
            // One blank row is in the target already, which is why the first value expected under
            // Item is an empty string.
            target.Rows.Add(target.NewRow());
            // Column1 is renamed Item. Column2 is marked deleted, so no Price column is created.
            service.ApplyColumnFormats(new[]
            {
                new DataColumn { ReferenceName = "Column1", Name = "Item" },
                new DataColumn { ReferenceName = "Column2", Name = "Price", IsDeleted = true },
            }, page, target);

            Assert.Equal(new[] { "Item" }, target.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            // The imported rows follow the blank row that was in the target already.
            Assert.Equal(new[] { "", "Pen", "Ink" }, target.Rows.Cast<DataRow>().Select(r => r["Item"].ToString()));
        }

        [Fact]
        public void AColumnOfTwoElementsIsReadFromTheirSelectorsUnderTheElementThatHoldsThemBoth()
        {
            var start = new DriverStart("<desktop><wnd app='shop.exe'><ctrl role='list'><ctrl name='Pen' /><ctrl name='Ink' /></ctrl></wnd></desktop>");
            IUiNodeX target = null;

            // target is passed as null and is set by the call to the element that holds both
            // picked items.
            var metadata = RuntimeServiceResolver.Get<IDataExtractionService>().GetMetadata(new[]
            {
                new ColumnData { FirstElement = new UiNodeX(start.Find("<ctrl name='Pen' />")), SecondElement = new UiNodeX(start.Find("<ctrl name='Ink' />")), Name = "Item", Name2 = "Link", ExtractUrl = true },
            }, ref target);

            // The list is the nearest element that holds both Pen and Ink.
            Assert.Same(start.Find("<ctrl role='list' />"), target.AsDriver());
            // ExtractUrl adds a second column under Name2 that reads href. Both columns keep the
            // two picked selectors.
            Assert.Equal("<extract><column exact=\"1\" name=\"Item\" attr=\"text\"><ctrl name=\"Pen\" /><ctrl name=\"Ink\" /></column>"
                + "<column exact=\"1\" name=\"Link\" attr=\"href\"><ctrl name=\"Pen\" /><ctrl name=\"Ink\" /></column></extract>", metadata);
        }

        [Fact]
        public async Task ThePageOfAListIsExtractedIntoTheTableByTheColumnsOfTwoOfItsItems()
        {
            var start = new DriverStart("<desktop><wnd app='shop.exe'><ctrl role='list'><ctrl text='Pen' /><ctrl text='Ink' /><ctrl text='Paper' /></ctrl></wnd></desktop>");
            var service = RuntimeServiceResolver.Get<IDataExtractionService>();
            IUiNodeX list = null;
            // The two picked items give the columns whose selectors must match every item of the
            // list, and list is set to their container.
            var metadata = service.GetMetadata(new[]
            {
                new ColumnData { FirstElement = new UiNodeX(start.Find("<ctrl text='Pen' />")), SecondElement = new UiNodeX(start.Find("<ctrl text='Ink' />")), Name = "Item", ExtractText = true },
            }, ref list);
            var table = new DataTable();

            Assert.True(await service.ExtractPageDataAsync(list, table, metadata, new TimeoutToken(1000, CancellationToken.None)));

            // All three items come back, Paper included, even though only Pen and Ink were picked.
            Assert.Equal(new[] { "Pen", "Ink", "Paper" }, table.Rows.Cast<DataRow>().Select(row => row["Item"]));
        }

        [Fact]
        public async Task ColumnsPickedByTwoCellsEachAreExtractedFromTheTableOfTheFirstPickedCell()
        {
            var start = new DriverStart("<desktop><wnd app='shop.exe'><ctrl role='table'>"
                + "<ctrl role='row'><ctrl role='cell' class='item' text='Pen' /><ctrl role='cell' class='price' text='2' /></ctrl>"
                + "<ctrl role='row'><ctrl role='cell' class='item' text='Ink' /><ctrl role='cell' class='price' text='5' /></ctrl>"
                + "<ctrl role='row'><ctrl role='cell' class='item' text='Paper' /><ctrl role='cell' class='price' text='1' /></ctrl>"
                + "</ctrl></wnd></desktop>");
            // Finds a cell by its text. Each text occurs once in the table.
            IUiNodeX Cell(string text) => new UiNodeX(start.Find($"<ctrl text='{text}' />"));
            var service = RuntimeServiceResolver.Get<IDataExtractionService>();

            // Each column is picked by two cells. Passing true makes the metadata serve a native
            // table.
            var metadata = await service.GetMetadataAsync(new[]
            {
                new SemanticDataSourceColumn { Nodes = new[] { Cell("Pen"), Cell("Ink") } },
                new SemanticDataSourceColumn { Nodes = new[] { Cell("2"), Cell("5") } },
            }, true);
            var table = new DataTable();
            // The container and the metadata handed to the extraction both come from the same
            // semantic metadata.
            Assert.True(await service.ExtractPageDataAsync(service.GetNativeTableContainer(metadata), table, service.GetNativeTableMetadata(metadata), new TimeoutToken(1000, CancellationToken.None)));

            var parentTable = RuntimeServiceResolver.Get<IDriverService>().GetParentTable(Cell("Pen"));
            Assert.Same(start.Find("<ctrl role='table' />"), parentTable.AsDriver());
            // The container in the metadata is the table that holds the first picked cell.
            Assert.Same(parentTable.AsDriver(), service.GetNativeTableContainer(metadata).AsDriver());
            // The third row holds Paper and its price 1, the cells of the third table row.
            Assert.Equal(new[] { "Paper", "1" }, table.Rows[2].ItemArray);
        }

        [Fact]
        public async Task AScrapingPassKeepsTheRowsAfterTheSkippedOnesUpToTheLimitOfTheDataAndOfEachColumn()
        {
            var start = new DriverStart("<desktop><wnd app='shop.exe'><ctrl role='list'><ctrl text='1' /><ctrl text='2' /><ctrl text='3' /></ctrl></wnd></desktop>");
            var list = new UiNodeX(start.Find("<ctrl role='list' />"));

            // With one row skipped and a limit of one row, only the second item, text 2, is kept.
            var result = await RuntimeServiceResolver.Get<IDataExtractionService>().ExtractDataAndFlagResultsAsync(list, "<extract><column name='a'><ctrl /></column></extract>", maxResults: 1, skipped: 1);

            // The data holds just the kept row, with its value under the column name a.
            Assert.Equal("<extract><row><a>2</a></row></extract>", result.GetData());
            // Column 0 holds the node of the kept row only.
            Assert.Equal(new[] { start.Find("<ctrl text='2' />") }, result.GetColumn(0).Select(n => n.AsDriver()));
        }
    }
}
