using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class SchemaFormattingTests
    {
        [Fact]
        public void AFieldWithoutAKeyKeepsItsPlaceWhileTheOtherKeysAreMadeUnique()
        {
            var fields = new[]
            {
                new SchemaElement("Name") { Bounds = new Rectangle(0, 0, 50, 20) },
                new SchemaElement { Bounds = new Rectangle(0, 30, 50, 20) },
                new SchemaElement("Name") { Bounds = new Rectangle(0, 60, 50, 20) },
            };
            var table = new SchemaElementTable("Items");
            table.AddRow(new SchemaElementRow(new[] { new SchemaElementCell("Price") }));

            var schema = new Schema(DetectionType.Manual, fields, new[] { table });

            // Duplicate keys get a counter, and the first keeps its name: the second "Name"
            // becomes "Name (1)". The keyless field stays null and in its place rather than being
            // dropped or renamed.
            Assert.Equal(new[] { "Name", null, "Name (1)" }, schema.PlainElements.Select(e => e.Key));
            Assert.Equal("Items", Assert.Single(schema.Tables).Key);
        }
    }
}
