using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class AdvancedAnalysisServiceTests
    {
        [Fact]
        public async Task AFuzzyLevelIsReadAsWrittenWhateverTheLocale()
        {
            var selectors = new SelectorService();
            var match = new UiNodeElementMatch(null, Rectangle.Empty);
            var searchCache = new Mock<IAdvancedAnalysisSearchCache>();
            searchCache.Setup(c => c.TargetSearchStep).Returns(TargetSearchSteps.FuzzySelector);
            searchCache.Setup(c => c.ScopeSelectorModel).Returns(selectors.Create("<wnd app='notepad.exe' />"));
            // The fuzzy level is written with a dot as decimal separator.
            searchCache.Setup(c => c.SelectorModel).Returns(selectors.Create("<ctrl name='Save' fuzzylevel:name='0.8' />"));
            searchCache.Setup(c => c.Matches).Returns(new IUiNodeElementMatch[] { match });
            searchCache.Setup(c => c.AncestorMatches).Returns(new IUiNodeElementMatch[0][]);
            searchCache.Setup(c => c.ClosestMatches).Returns(new IUiNodeElementMatch[0]);
            var service = new AdvancedAnalysisService(selectors, null, null, new TaggedLoggerFactory());

            var culture = CultureInfo.CurrentCulture;
            // German formatting uses a comma for decimals, so a parse by the current culture would
            // not read 0.8 from the selector.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            AdvancedAnalysisResult result;
            try
            {
                result = await service.RefreshAdvancedAnalysisAsync(RefreshAdvancedAnalysisRequest.Create(searchCache.Object, match), CancellationToken.None);
            }
            finally
            {
                // Restored even when the call throws, so later tests do not run under de-DE.
                CultureInfo.CurrentCulture = culture;
            }

            // The last hierarchy node is the ctrl of the target selector, the one carrying the
            // fuzzy name.
            var name = result.Hierarchy.Nodes.Last().Attributes.Single(a => a.Name == "name");
            Assert.Equal(0.8, name.FuzzyLevel);
        }
    }
}
