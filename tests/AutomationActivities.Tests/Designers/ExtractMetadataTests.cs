using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Models.ExtractData;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class ExtractMetadataTests
    {
        [Fact]
        public void MetadataIsParsedAndWrittenBackAsTheSameXml()
        {
            // The extract data wizard keeps the columns it was given as metadata of an extract root.
            const string metadata = "<extract><column exact='1' name='Name' attr='text'><webctrl tag='td' /></column></extract>";

            var parser = new ExtractMetadataParser(metadata);

            Assert.True(parser.IsValid);
            Assert.Equal(ExtractType.Extract, parser.ExtractionType);
            Assert.Equal("column", parser.RootNode.Children[0].Name);
            Assert.Equal("Name", parser.RootNode.Children[0].Attributes["name"]);
            // Apart from single quotes being written back as double quotes, the XML comes out as
            // it went in.
            Assert.Equal(metadata.Replace('\'', '"'), parser.ToXml());
        }

        [Fact]
        public void OtherRootsAreAutomaticAndBrokenMetadataIsInvalid()
        {
            // A root other than extract makes the type Automatic.
            Assert.Equal(ExtractType.Automatic, new ExtractMetadataParser("<extract-table />").ExtractionType);

            var broken = new ExtractMetadataParser("<extract><column>");
            Assert.False(broken.IsValid);
            // Metadata that does not parse is invalid and writes back as an empty string.
            Assert.Equal(string.Empty, broken.ToXml());
        }
    }
}
