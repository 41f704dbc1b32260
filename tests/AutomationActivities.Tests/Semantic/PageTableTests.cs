using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath;
using UiPath.Semantic.Activities.Frameworks.SAP.Models;
using UiPath.Semantic.Activities.Frameworks.SAP.Services;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class PageTableTests
    {
        [Fact]
        public async Task ATableOfThePageBecomesADataTableWithUniqueColumnsAndNoEmptyRows()
        {
            static WebElementData Cell(string text) => new WebElementData { InnerText = text };
            var table = new DOMTableData
            {
                ColumnLabels = new List<string> { "Name", "", "Name" },
                Rows = new List<List<WebElementData>>
                {
                    new() { Cell("Ada"), Cell("London"), new WebElementData { ElementType = UIElementType.CheckBox, Selected = 1 } },
                    new() { Cell(""), Cell(null), Cell("") },
                    new() { Cell("Alan"), Cell("Wilmslow"), new WebElementData { ElementType = UIElementType.CheckBox } },
                },
            };

            var result = await DataTableGenerator.GenerateTableAsync(null, table, new GenerateTableSettings
            {
                ValueProvider = DataTableGenerator.DefaultValueProvider,
                EnablePopulateInnerText = false,
            });

            Assert.Equal(new[] { "Name", "Column (1)", "Name (1)" }, result.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, result.Rows.Count);
            Assert.Equal(new object[] { "Alan", "Wilmslow", "False" }, result.Rows[1].ItemArray);
        }
    
        [Fact]
        public async Task AnSapWebGuiTableIsLabelledByTheTextOfItsColumnHeadersOnThePage()
        {
            var elements = new List<WebElementData> { new() { ElementExtractionId = "1", ElementType = UIElementType.Table } };
            void Add(string id, UIElementType type, string text, string row = null, string column = null)
            {
                var attributes = new Dictionary<string, string> { ["innerText"] = text };
                if (row != null)
                {
                    attributes["sapweb-cellrow"] = row;
                    attributes["sapweb-cellcolumn"] = column;
                }

                // As the page reports them, header and cell hold their text in children of their own.
                elements.Add(new WebElementData { ElementExtractionId = id, ParentElementExtractionId = "1", ElementType = type, Node = new UiNodeX(new StandInUiNode("webctrl", attributes)) });
            }

            Add("2", UIElementType.TableColumnHeader, "Name");
            Add("3", UIElementType.TableColumnHeader, "City");
            Add("4", UIElementType.TableCell, "Ada", "1", "1");
            Add("5", UIElementType.TableCell, "London", "1", "2");
            Add("6", UIElementType.TableCell, "Alan", "2", "1");
            Add("7", UIElementType.TableCell, "Wilmslow", "2", "2");
            var cache = new DOMCache { Elements = elements.ToArray() };

            await new SAPWebGuiExtractor(RuntimeServiceResolver.Get<IDriverService>(), new TaggedLoggerFactory(LogLevel.Off))
                .ExtractTablesAsync(cache, cache.Elements, false, new SapMatchData(), CancellationToken.None);

            var table = elements[0].ExtractedTable;
            Assert.Equal(new[] { "Name", "City" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "Alan", "Wilmslow" }, table.Rows[1].ItemArray);
        }
    }
}
