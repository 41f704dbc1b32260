using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Enums;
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
    }
}
