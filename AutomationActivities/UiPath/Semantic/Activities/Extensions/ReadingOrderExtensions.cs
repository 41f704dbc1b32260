using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class ReadingOrderExtensions
    {
        /// <summary>
        /// Orders the items as they are read on the screen: row by row from the top, and from the
        /// left within a row. An item starts a new row when it lies below the middle of the row's
        /// first item.
        /// </summary>
        public static IEnumerable<T> OrderByRow<T>(this IEnumerable<T> source, Func<T, Rectangle> boundsSelector)
        {
            var rows = new List<List<(T Item, Rectangle Bounds)>>();
            foreach (var item in source.Select(i => (Item: i, Bounds: boundsSelector(i))).OrderBy(i => i.Bounds.Top).ThenBy(i => i.Bounds.Left))
            {
                var row = rows.LastOrDefault();
                if (row is null || item.Bounds.Top > row[0].Bounds.Top + row[0].Bounds.Height / 2)
                {
                    rows.Add(row = new List<(T, Rectangle)>());
                }

                row.Add(item);
            }

            return rows.SelectMany(row => row.OrderBy(i => i.Bounds.Left)).Select(i => i.Item);
        }
    }
}
