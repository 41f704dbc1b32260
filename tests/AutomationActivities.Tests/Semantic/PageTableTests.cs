using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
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

            // The second "Name" becomes "Name (1)" and the empty label becomes "Column (1)", so
            // every column name is unique.
            Assert.Equal(new[] { "Name", "Column (1)", "Name (1)" }, result.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            // The middle row holds only empty or null text, so three rows in give two out.
            Assert.Equal(2, result.Rows.Count);
            // An unselected checkbox gives the text "False", taken from its state and not its
            // inner text.
            Assert.Equal(new object[] { "Alan", "Wilmslow", "False" }, result.Rows[1].ItemArray);
        }
    
        [Fact]
        public async Task AnSapWebGuiTableIsLabelledByTheTextOfItsColumnHeadersOnThePage()
        {
            // A desktop with one web table: TH headers, and TD cells placed by sapweb-cellrow and
            // sapweb-cellcolumn counted from 1.
            var start = new DriverStart("<desktop><wnd app='iexplore.exe'><webctrl tag='TABLE'>"
                + "<webctrl tag='TH' text='Name' /><webctrl tag='TH' text='City' />"
                + "<webctrl tag='TD' text='Ada' sapweb-cellrow='1' sapweb-cellcolumn='1' /><webctrl tag='TD' text='London' sapweb-cellrow='1' sapweb-cellcolumn='2' />"
                + "<webctrl tag='TD' text='Alan' sapweb-cellrow='2' sapweb-cellcolumn='1' /><webctrl tag='TD' text='Wilmslow' sapweb-cellrow='2' sapweb-cellcolumn='2' />"
                + "</webctrl></wnd></desktop>");
            // Element "1" is the table. Headers and cells follow as its children with ids from
            // "2".
            var elements = new List<WebElementData> { new() { ElementExtractionId = "1", ElementType = UIElementType.Table } };
            // As the page reports them, header and cell hold their text in children of their own.
            elements.AddRange(new[] { "Name", "City", "Ada", "London", "Alan", "Wilmslow" }.Select((text, i) => new WebElementData
            {
                ElementExtractionId = (i + 2).ToString(),
                ParentElementExtractionId = "1",
                ElementType = i < 2 ? UIElementType.TableColumnHeader : UIElementType.TableCell,
                Node = new UiNodeX(start.Find($"<webctrl text='{text}' />")),
            }));
            var cache = new DOMCache { Elements = elements.ToArray() };

            await new SAPWebGuiExtractor(RuntimeServiceResolver.Get<IDriverService>(), new TaggedLoggerFactory(LogLevel.Off))
                .ExtractTablesAsync(cache, cache.Elements, false, new SapMatchData(), CancellationToken.None);

            // The extracted table is stored on the table element itself.
            var table = elements[0].ExtractedTable;
            Assert.Equal(new[] { "Name", "City" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            // Rows[1] is the second data row, so the header row is not among the rows.
            Assert.Equal(new object[] { "Alan", "Wilmslow" }, table.Rows[1].ItemArray);
        }
    }
}
