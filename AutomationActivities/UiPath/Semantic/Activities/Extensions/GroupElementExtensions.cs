/*
 * Computes the smallest rectangle that covers every group element's area, plus each element's node
 * anchor area where one exists, by folding Rectangle.Union over the elements in order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class GroupElementExtensions
    {
        public static Rectangle GetArea(this IEnumerable<IGroupElementInfo> items)
        {
            // Building the array once avoids enumerating the source twice; a null or empty
            // sequence gives Rectangle.Empty.
            if (items?.ToArray() is not { } groupElements || !groupElements.Any())
            {
                return Rectangle.Empty;
            }

            var area = groupElements[0].Element.Area;

            if (groupElements[0].Element.Anchor?.NodeAnchor?.Area is not null)
            {
                // Example: an element at (10,10,20,20) with an anchor at (50,50,10,10) unions to
                // (10,10,50,50), which spans both.
                area = Rectangle.Union(area, groupElements[0].Element.Anchor.NodeAnchor.Area);
            }

            foreach (var groupElement in groupElements.Skip(1))
            {
                area = Rectangle.Union(area, groupElement.Element.Area);

                if (groupElement.Element.Anchor?.NodeAnchor?.Area is not null)
                {
                    area = Rectangle.Union(area, groupElement.Element.Anchor.NodeAnchor.Area);
                }
            }

            return area;
        }
    }
}
