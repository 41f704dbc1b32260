using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class RowGroupingExtensions
    {
        /// <summary>
        /// Groups items into text rows, top to bottom, each row left to right. An item joins the
        /// row above it when its vertical centre lies within that row's top and bottom; Item1 is
        /// the area the row covers.
        /// </summary>
        public static IEnumerable<Tuple<Rectangle, IEnumerable<T>>> GroupByRow<T>(this IEnumerable<T> items, Func<T, Rectangle> area)
        {
            var rows = new List<(Rectangle Area, List<T> Items)>();
            foreach (var item in items.OrderBy(i => area(i).Top))
            {
                var itemArea = area(item);
                var centerY = itemArea.Top + itemArea.Height / 2;
                var index = rows.FindIndex(r => centerY >= r.Area.Top && centerY <= r.Area.Bottom);
                if (index < 0)
                {
                    rows.Add((itemArea, new List<T> { item }));
                    continue;
                }
                rows[index].Items.Add(item);
                rows[index] = (Rectangle.Union(rows[index].Area, itemArea), rows[index].Items);
            }

            return rows.Select(r => Tuple.Create(r.Area, (IEnumerable<T>)r.Items.OrderBy(i => area(i).Left).ToList()));
        }
    }
}
