using System.Linq;
using UiPath.UIAutomationNext.Models.ExtractData;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class ScrapeTableTests
    {
        [Fact]
        public void TheStoredSettingsGiveTheColumnFormatsAndWhichOfThemChangeTheExtractedTable()
        {
            var settings = "{\"Formats\":[" +
                "{\"ReferenceName\":\"Column1\",\"Name\":\"Column1\"}," +
                "{\"ReferenceName\":\"Column2\",\"Name\":\"Price\"}," +
                "{\"ReferenceName\":\"Column3\",\"Name\":\"Column3\",\"IsDeleted\":true}," +
                "{\"ReferenceName\":\"Column4\",\"Name\":\" \"}]}";

            var formats = ScrapeTable.Deserialize(settings).Formats;

            // A column counts as changed when it is renamed or deleted. Column4's blank name is
            // not a change, but it makes that column invalid.
            Assert.Equal(new[] { false, true, true, false }, formats.Select(f => f.IsChanged()));
            Assert.Equal(new[] { true, true, true, false }, formats.Select(f => f.IsValid()));
            Assert.Contains("Column4", formats[3].ValidationErrorMessage);
            // Null settings give an empty list of formats, not null.
            Assert.Empty(ScrapeTable.Deserialize(null).Formats);
        }
    }
}
