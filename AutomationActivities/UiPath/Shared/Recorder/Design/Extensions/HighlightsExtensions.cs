using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Extensions;

namespace UiPath.Shared.Recorder.Design.Extensions
{
    internal static class HighlightsExtensions
    {
        /// <summary>The visible highlights at the point, the smallest first.</summary>
        public static IEnumerable<IHighlightControlViewModel> GetHighlightsByPosition(this IEnumerable<IHighlightControlViewModel> highlights, Point position)
        {
            return highlights.Where(h => h.IsVisible && h.AbsoluteRegion.Contains(position)).OrderBy(h => h.AbsoluteRegion.Area()).ToList();
        }

        /// <summary>
        /// Tells each highlight where the mouse is, and gives the pinned highlight that it is over,
        /// the smallest one when they overlap.
        /// </summary>
        public static IHighlightControlViewModel RefreshHoveredHighlight(this IEnumerable<IHighlightControlViewModel> highlights, Point position)
        {
            var all = highlights.ToList();
            all.ForEach(h => h.MouseMove(position));
            return all.GetHighlightsByPosition(position).FirstOrDefault(h => h.PinType != PinType.None);
        }

        public static void SetHighlightsFade(this IEnumerable<IHighlightControlViewModel> highlights, bool enable)
        {
            foreach (var highlight in highlights.OfType<HighlightControlViewModel>())
            {
                highlight.IsFaded = enable;
            }
        }

        /// <summary>The highlights of one group of idle elements.</summary>
        public static IEnumerable<IHighlightControlViewModel> GetHighlights(this ISelectionHighlights selection, int groupId)
        {
            return selection.HighlightControls.Where(h => h.GroupId == groupId);
        }
    }
}
