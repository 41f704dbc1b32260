using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// Picks the label of a target among the words around it: the nearest word on its row to its
    /// left, else the nearest word above it, within reach.
    /// </summary>
    internal class AutoAnchorService : IAutoAnchorService
    {
        /// <summary>
        /// How far from the target, in pixels, a word may lie and still anchor it.
        /// </summary>
        private const int Reach = 200;

        public async Task<IReadOnlyList<WordInfoModel>> GetAutoAnchorsAsync(IApplicationScrapeProvider scrapeProvider, Rectangle targetClientRegion, CancellationToken token)
        {
            var around = Rectangle.Inflate(targetClientRegion, Reach, Reach);
            around.Intersect(new Rectangle(Point.Empty, scrapeProvider.ApplicationArea.Size));
            var scrape = await scrapeProvider.ScrapeAsync(around);
            var anchor = token.IsCancellationRequested || scrape?.Infos == null ? null : SelectAnchor(scrape.Infos, targetClientRegion);
            return anchor == null ? Array.Empty<WordInfoModel>() : new[] { anchor };
        }

        private static WordInfoModel SelectAnchor(IEnumerable<WordInfoModel> words, Rectangle target)
        {
            var candidates = words.Where(w => !string.IsNullOrWhiteSpace(w.Text) && !w.ClientRegion.IntersectsWith(target)).ToList();
            var left = candidates
                .Where(w => w.ClientRegion.Right <= target.Left && w.ClientRegion.Bottom > target.Top && w.ClientRegion.Top < target.Bottom)
                .Where(w => target.Left - w.ClientRegion.Right <= Reach)
                .OrderBy(w => target.Left - w.ClientRegion.Right)
                .FirstOrDefault();
            return left ?? candidates
                .Where(w => w.ClientRegion.Bottom <= target.Top && w.ClientRegion.Right > target.Left && w.ClientRegion.Left < target.Right)
                .Where(w => target.Top - w.ClientRegion.Bottom <= Reach)
                .OrderBy(w => target.Top - w.ClientRegion.Bottom)
                .FirstOrDefault();
        }
    }
}
