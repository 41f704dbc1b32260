/*
 * One UI Automation text range: its text and the screen rectangles it covers, read from JSON as
 * edge values and exposed as Rectangles.
 */
using System;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class UiaTextRange
{
    [JsonProperty("text")]
    public string Text { get; set; }

    [JsonProperty("boundingRectangles")]
    internal RangeBounds[] InternalBoundingRectangles { get; set; }

    /// <summary>
    /// Builds a new array on every read, and a missing boundingRectangles key gives an empty one;
    /// edges 0, 0, 40, 12 give a 40 by 12 rectangle.
    /// </summary>
    public Rectangle[] BoundingRectangles => InternalBoundingRectangles?.Select(x => Rectangle.FromLTRB(x.Left, x.Top, x.Right, x.Bottom))?.ToArray() ?? Array.Empty<Rectangle>();

    public override string ToString() => $"Text: {Text}, BoundingRectangles: [{string.Join(",", BoundingRectangles.Select(x => x.ToString()))}]";

    internal class RangeBounds
    {
        [JsonProperty("left")]
        public int Left { get; set; }

        [JsonProperty("top")]
        public int Top { get; set; }

        [JsonProperty("right")]
        public int Right { get; set; }

        [JsonProperty("bottom")]
        public int Bottom { get; set; }
    }
}
