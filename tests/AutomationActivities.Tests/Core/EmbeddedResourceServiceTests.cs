using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class EmbeddedResourceServiceTests
    {
        /// <summary>
        /// Each field names its resource file through ResourcePath, and the service reads the file
        /// that the enum value points to.
        /// </summary>
        private enum Resource
        {
            [ResourcePath("ImageWidgetIndicate.svg")]
            Embedded,

            [ResourcePath("missing.js")]
            Missing,
        }

        [Fact]
        public void TheFileThatTheFieldNamesIsReadAndAMissingOneIsNull()
        {
            var service = new EmbeddedResourceService();

            Assert.Contains("<svg", service.GetContent(Resource.Embedded));
            // A resource that does not exist gives null rather than an exception.
            Assert.Null(service.GetContent(Resource.Missing));
        }
    }
}
