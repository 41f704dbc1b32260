using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class ApplicationCacheTests
    {
        [Fact]
        public async Task TheScrapesOfAnApplicationAreReadOnceAndAgainWhenAsked()
        {
            var selection = new Mock<ISelectionService>();
            selection.Setup(s => s.ScrapeNativeAsync(It.IsAny<IUiNodeX>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(() => new ScrapeResultModel("word", new List<WordInfoModel>()));
            var semantic = new Mock<ISemanticRuntimeService>();
            semantic.Setup(s => s.GetSemanticCacheAsync(It.IsAny<IUiNodeX>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(() => new Mock<ISemanticCache>().Object);
            var cache = new SessionDataApplicationCache(selection.Object, semantic.Object);

            Assert.False(cache.IsNativeScrapingLoaded);
            var first = await cache.GetNativeScrapingResultAsync(false, CancellationToken.None);
            Assert.True(cache.IsNativeScrapingLoaded);
            Assert.Same(first, await cache.GetNativeScrapingResultAsync(false, CancellationToken.None));
            // Passing true forces a new scrape. Together with the first read, that makes exactly
            // two calls.
            Assert.NotSame(first, await cache.GetNativeScrapingResultAsync(true, CancellationToken.None));
            selection.Verify(s => s.ScrapeNativeAsync(It.IsAny<IUiNodeX>(), It.IsAny<CancellationToken>()), Times.Exactly(2));

            var elements = await cache.GetSemanticResultAsync(false, CancellationToken.None);
            Assert.Same(elements, await cache.GetSemanticResultAsync(false, CancellationToken.None));
            Assert.NotSame(elements, await cache.GetSemanticResultAsync(true, CancellationToken.None));
            // SemanticCache holds what the forced read returned, and later unforced reads give
            // that back.
            Assert.Same(cache.SemanticCache, await cache.GetSemanticResultAsync(false, CancellationToken.None));
            semantic.Verify(s => s.GetSemanticCacheAsync(It.IsAny<IUiNodeX>(), It.IsAny<CancellationToken>()), Times.Exactly(2));
        }

        [Fact]
        public async Task ScrapingBeforeAnyOcrWasStartedGivesNoResult()
        {
            // Built with only a selection service and with no OCR started, a scrape yields null
            // rather than throwing.
            var cache = new SessionDataApplicationCache(new Mock<ISelectionService>().Object);

            Assert.Null(await cache.ScrapeAsync(new Rectangle(0, 0, 100, 20)));
        }
    }
}
