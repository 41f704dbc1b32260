using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers;
using Xunit;

namespace AutomationActivities.Tests.PlatformWeb
{
    public class ScriptProviderTests
    {
        [Fact]
        public async Task ScriptsThatAreNotEmbeddedAreReadAsNone()
        {
            // Given null, the provider finds no embedded scripts. Both reads return empty rather
            // than throwing.
            var provider = new EmbeddedResourcesScriptsProvider(null);

            Assert.Empty(await provider.GetScriptsAsync());
            Assert.Equal(string.Empty, provider.GetWebViewHostScript());
        }
    }
}
