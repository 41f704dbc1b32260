using System.Data;
using System.Linq;
using UiPath.Semantic.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class CoupaTableTests
    {
        [Fact]
        public void ARepeatedHeaderNameGetsANumberThatNoOtherColumnHolds()
        {
            var table = new CoupaTable(null)
                .SetRowsStrings(new[] { new[] { "10", "20", "30" } })
                .SetHeaderStrings(new[] { "Amount1", "Amount", "Amount" });

            var result = CoupaTable.ToDataTable(table);

            Assert.Equal(new[] { "Amount1", "Amount", "Amount2" }, result.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "10", "20", "30" }, result.Rows[0].ItemArray);
        }
    }
}
