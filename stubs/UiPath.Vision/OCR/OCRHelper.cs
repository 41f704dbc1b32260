// Stand-in for the OCR helper of the outside vision library (UiPath.Vision.OCR): lays found words
// out as text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace UiPath.Vision.OCR
{
    public static class OCRHelper
    {
        /// <summary>
        /// The words as lines of text, top to bottom: a word whose middle lies within the height of
        /// a line's first word is on that line; words of a line go left to right, apart by a space.
        /// </summary>
        public static string FormatText(IEnumerable<KeyValuePair<Rectangle, string>> words)
        {
            var lines = new List<List<KeyValuePair<Rectangle, string>>>();
            foreach (var word in words.OrderBy(w => w.Key.Top + w.Key.Height / 2))
            {
                var middle = word.Key.Top + word.Key.Height / 2;
                var line = lines.LastOrDefault();
                if (line == null || middle < line[0].Key.Top || middle > line[0].Key.Bottom)
                {
                    lines.Add(line = new List<KeyValuePair<Rectangle, string>>());
                }

                line.Add(word);
            }

            return string.Join(Environment.NewLine, lines.Select(l => string.Join(" ", l.OrderBy(w => w.Key.Left).Select(w => w.Value))));
        }
    }
}
