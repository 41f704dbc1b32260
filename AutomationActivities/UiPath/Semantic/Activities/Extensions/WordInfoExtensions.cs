using System.Drawing;
using System.Linq;
using UiPath.Shared.Text;

namespace UiPath.Semantic.Activities.Extensions;

internal static class WordInfoExtensions
{
    /// <summary>
    /// The text of the words whose centre lies in the area, line by line and left to right, joined
    /// by spaces. Words wider or taller than the area (such as the whole text) are left out.
    /// </summary>
    public static string GetMergedWordByArea(this IEnumerable<IWordInfo> words, Rectangle area)
    {
        var inside = words?
            .Where(w => w.Area.Width <= area.Width && w.Area.Height <= area.Height)
            .Where(w => area.Contains(w.Area.X + w.Area.Width / 2, w.Area.Y + w.Area.Height / 2))
            .OrderBy(w => w.Area.Top / System.Math.Max(1, w.Area.Height))
            .ThenBy(w => w.Area.Left)
            .Select(w => w.Text);

        return inside == null ? string.Empty : string.Join(" ", inside);
    }
}
