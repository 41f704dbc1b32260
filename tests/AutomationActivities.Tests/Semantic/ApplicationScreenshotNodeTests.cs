using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class ApplicationScreenshotNodeTests
    {
        [Fact]
        public async Task ADefinitionWhoseAttributeIsAStarMatchesAWindowWithAnyValueOfIt()
        {
            var definitions = new AppScreenshotDefinitions
            {
                Applications = new[]
                {
                    new AppScreenshotDefinition
                    {
                        App = "photos",
                        IsImageViewer = true,
                        Attributes = new[] { new AppScreenshotAttribute { Name = "title", Value = "*" } }
                    }
                }
            };
            var configuration = new Mock<IServerConfigurationService>();
            configuration.Setup(c => c.GetAsync<AppScreenshotDefinitions>(ServerConfigurationKey.ApplicationScreenshotDefinition, It.IsAny<CancellationToken>()))
                .ReturnsAsync(definitions);
            var driver = new Mock<IDriverService>();
            driver.Setup(d => d.GetAttribute<string>(It.IsAny<IUiNodeX>(), It.IsAny<UiNodeAttribute>())).Returns("Photos");
            var provider = new ApplicationScreenshotNodeProvider(driver.Object, configuration.Object,
                Mock.Of<ISemanticTelemetryService>(), new TaggedLoggerFactory(LogLevel.Off));

            Assert.True(await provider.IsImageViewer(Mock.Of<IUiNodeX>()));
        }
    }
}
