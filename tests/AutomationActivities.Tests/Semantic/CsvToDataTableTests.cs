using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class CsvToDataTableTests
    {
        [Fact]
        public async Task ACsvTextBecomesOneTableWhoseHeaderNamesTheColumns()
        {
            var schema = CsvData.ReadFromString("Name;City\n\"Doe; John\";Paris\nAnn;Rome\n").ToSchema();

            var tables = await new DataTableService(null, null).GetDataTablesFromSchemaMatching(
                new SchemaMatching { SourceSchema = schema, TargetSchema = new Schema(), Mappings = null }, CancellationToken.None);

            Assert.Equal(DetectionType.Excel, schema.Technology);
            var table = Assert.Single(tables);
            Assert.Equal(new[] { "Name", "City" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "Doe; John", "Paris" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Ann", "Rome" }, table.Rows[1].ItemArray);
        }

        [Fact]
        public async Task ACsvWithOnlyAHeaderGivesATableWithoutRows()
        {
            var schema = CsvData.ReadFromString("Name,City").ToSchema();

            var tables = await new DataTableService(null, null).GetDataTablesFromSchemaMatching(
                new SchemaMatching { SourceSchema = schema, TargetSchema = new Schema(), Mappings = null }, CancellationToken.None);

            Assert.All(tables, t => Assert.Equal(0, t.Rows.Count));
        }

        [Fact]
        public async Task AnEmptyMappingListKeepsEveryColumnOfTheTableLikeNoMappingAtAll()
        {
            var schema = CsvData.ReadFromString("Name;City\nAnn;Rome\n").ToSchema();

            var tables = await new DataTableService(null, null).GetDataTablesFromSchemaMatching(
                new SchemaMatching { SourceSchema = schema, TargetSchema = new Schema(), Mappings = new SchemaMatchingElement[0] }, CancellationToken.None);

            var table = Assert.Single(tables);
            Assert.Equal(new[] { "Name", "City" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "Ann", "Rome" }, table.Rows[0].ItemArray);
        }
    }
}
