using System.Collections.Generic;
using System.Data;
using System.Linq;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class DataSourceSchemaTests
    {
        /// <summary>
        /// Logging is off, so these tests write nothing.
        /// </summary>
        private readonly ObjectSchemaExtractorService _service = new ObjectSchemaExtractorService(null, new TaggedLoggerFactory(LogLevel.Off));

        [Fact]
        public void TheValuesOfADataSourceBecomeTheFieldsThatAFormIsFilledWith()
        {
            var source = new Dictionary<string, object>
            {
                ["Name"] = "Ada",
                ["Address"] = new Dictionary<string, object> { ["City"] = "London" },
            };

            var schema = _service.GetSchema(new ObjectSchemaExtractorRequest { Source = source });

            var fields = schema.GetElements().ToDictionary(e => e.Key, e => e.Value);
            Assert.Equal("Ada", fields["Name"]);
            // The nested value is only required to sit under a key containing "City", so the test
            // leaves open how the path to a nested field is spelled.
            Assert.Equal("London", Assert.Single(fields, f => f.Key.Contains("City")).Value);
        }

        [Fact]
        public void ATableOfRowsIsRefusedWhereOnlyOneRowOfFieldsCanBeTaken()
        {
            // A table with a single row is still refused, so the refusal does not depend on the
            // row count.
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Rows.Add("Ada");

            Assert.Throws<MultiRowDataSourceException>(() => _service.GetSchema(new ObjectSchemaExtractorRequest { Source = table }));
        }
    }
}
