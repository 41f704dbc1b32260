using System.Linq;
using UiPath.Semantic.Activities.Services;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class DigitizedDocumentTests
    {
        /// <summary>
        /// One field with a value on page 2, one field marked missing with no values, and a table
        /// "items" of one row with two cells.
        /// </summary>
        private const string Answer = @"{ ""extractionResult"": { ""ResultsDocument"": {
            ""Fields"": [
                { ""FieldId"": ""invoice-no"", ""IsMissing"": false, ""Values"": [
                    { ""Value"": ""INV-7"", ""UnformattedValue"": ""INV-7"", ""Confidence"": 0.5,
                      ""Reference"": { ""Tokens"": [ { ""Page"": 2, ""Boxes"": [ [10, 20, 5, 2] ] } ] } } ] },
                { ""FieldId"": ""due-date"", ""IsMissing"": true, ""Values"": [] } ],
            ""Tables"": [
                { ""FieldId"": ""items"", ""IsMissing"": false, ""Values"": [ {
                    ""ColumnInfo"": [ { ""FieldId"": ""item"" }, { ""FieldId"": ""price"" } ],
                    ""Cells"": [
                        { ""RowIndex"": 0, ""ColumnIndex"": 0, ""IsMissing"": false, ""Values"": [ { ""Value"": ""Pen"", ""Confidence"": 1,
                            ""Reference"": { ""Tokens"": [ { ""Page"": 1, ""Boxes"": [ [1, 1, 1, 1] ] } ] } } ] },
                        { ""RowIndex"": 0, ""ColumnIndex"": 1, ""IsMissing"": false, ""Values"": [ { ""Value"": ""3"", ""Confidence"": 1,
                            ""Reference"": { ""Tokens"": [ { ""Page"": 1, ""Boxes"": [ [1, 5, 1, 1] ] } ] } } ] } ] } ] } ]
        } } }";

        [Fact]
        public void TheFieldsAndTablesOfADigitizedDocumentAreReadWithTheirPlaceOnThePage()
        {
            var fields = new DocumentUnderstandingDigitizeResponseParser().ParseResponse(Answer).Fields;

            // due-date is marked missing, so invoice-no is the only simple field left.
            var invoice = Assert.Single(fields.SimpleFields).Value.Single();
            Assert.Equal(("INV-7", 2), (invoice.Value, invoice.Page));
            var corners = invoice.Boxes.Single().BoundingPoly.Vertices.Select(v => (v.X, v.Y));
            // The box [10, 20, 5, 2] is read as top, left, width, height. x runs from 20 to 20 + 5
            // = 25 and y from 10 to 10 + 2 = 12, giving the four corners clockwise from the top
            // left.
            Assert.Equal(new[] { (20.0, 10.0), (25.0, 10.0), (25.0, 12.0), (20.0, 12.0) }, corners);

            var row = Assert.Single(fields.TableFields["items"]);
            Assert.Equal(("Pen", "3"), (row.Fields["item"].Value, row.Fields["price"].Value));
        }

        [Fact]
        public void ATableWhoseCellsAreAllMissingIsLeftOutAndTheFieldsAreStillRead()
        {
            // Each replacement is matched by the cell's value, so only the two cells are marked
            // missing. The table itself and invoice-no keep "IsMissing": false.
            var answer = Answer.Replace(@"""IsMissing"": false, ""Values"": [ { ""Value"": ""Pen""", @"""IsMissing"": true, ""Values"": [ { ""Value"": ""Pen""")
                .Replace(@"""IsMissing"": false, ""Values"": [ { ""Value"": ""3""", @"""IsMissing"": true, ""Values"": [ { ""Value"": ""3""");

            var fields = new DocumentUnderstandingDigitizeResponseParser().ParseResponse(answer).Fields;

            Assert.Single(fields.SimpleFields);
            Assert.Empty(fields.TableFields);
        }
    }
}
