using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class AutoAnchorTests
    {
        /// <summary>
        /// Every word is 40 by 10.
        /// </summary>
        private static WordInfoModel Word(string text, int x, int y) => new WordInfoModel(text) { ClientRegion = new Rectangle(x, y, 40, 10) };

        [Fact]
        public async Task ATargetIsAnchoredByTheNearestWordToItsLeftElseByTheNearestAboveWithinReach()
        {
            // The target spans x 300..380 and y 100..110.
            var target = new Rectangle(300, 100, 80, 10);
            // Name ends 40 left of the target, Form ends 110 left, and Title sits 30 above it. The
            // empty word ends only 10 to the left yet is not chosen, so a word without text never
            // anchors.
            var words = new[] { Word("Name", 220, 100), Word("Form", 150, 100), Word("Title", 300, 60), Word("", 250, 100) };
            var scrape = new ScrapeProvider(words);
            var service = new AutoAnchorService();

            // The scraped region is x 100..580, 200 either side of the target, and y 0..310, 100
            // above it and 200 below it.
            Assert.Equal(new[] { "Name" }, (await service.GetAutoAnchorsAsync(scrape, target, CancellationToken.None)).Select(w => w.Text));
            // The scrape is read only around the target, inside the application.
            Assert.Equal(new Rectangle(100, 0, 480, 310), scrape.Scraped);

            // Skip(2) leaves Title and the empty word. With no text to the left, the nearest word
            // above is taken.
            scrape = new ScrapeProvider(words.Skip(2));
            Assert.Equal(new[] { "Title" }, (await service.GetAutoAnchorsAsync(scrape, target, CancellationToken.None)).Select(w => w.Text));

            // Far lies outside the scraped region and is never returned. Below is under the
            // target, which gives no anchor.
            scrape = new ScrapeProvider(new[] { Word("Far", 10, 100), Word("Below", 300, 130) });
            Assert.Empty(await service.GetAutoAnchorsAsync(scrape, target, CancellationToken.None));
        }

        private class ScrapeProvider : IApplicationScrapeProvider
        {
            private readonly List<WordInfoModel> _words;

            public ScrapeProvider(IEnumerable<WordInfoModel> words) => _words = words.ToList();

            public Rectangle Scraped { get; private set; }

            public IUiNodeX Application => null;

            public Rectangle ApplicationArea => new Rectangle(50, 50, 800, 600);

            public Task<ScrapeResultModel> ScrapeAsync(Rectangle clientRegion)
            {
                Scraped = clientRegion;
                // Only words meeting the asked region come back, as from a scrape of that region
                // alone.
                return Task.FromResult(new ScrapeResultModel(string.Empty, _words.Where(w => clientRegion.IntersectsWith(w.ClientRegion)).ToList()));
            }

            public IUiNodeXWithPosition GetNodeFromClientPointAsync(int x, int y, CancellationToken token) => null;

            public IUiNodeXWithPosition GetParentNode(IUiNodeX nodeX) => null;

            public Task<IEnumerable<IUiNodeXWithPosition>> GetNodesByPartialSelectorAsync(string partialSelector, TimeoutToken timeoutToken) => null;

            public Task<IEnumerable<IUiNodeXWithPosition>> GetNodesByPartialSelectorAsync(IUiNodeX target, int parentLevel, IEnumerable<string> partialSelectors, TimeoutToken timeoutToken) => null;
        }
    }
}
