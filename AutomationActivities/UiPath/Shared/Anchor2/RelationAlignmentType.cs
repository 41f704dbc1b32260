namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// Where a target stands to its anchor. <see cref="Left"/> to <see cref="Bottom"/> name the
    /// side of the anchor on which the target lies; the AnchorOn* names say the same from the
    /// anchor's side (an anchor on the left has the target on its right), so each is the same
    /// value as its counterpart.
    /// </summary>
    public enum RelationAlignmentType
    {
        /// <summary>Neither on one line nor in one column, or overlapping without one holding the other.</summary>
        Undefined = 0,

        /// <summary>On one line, the target left of the anchor.</summary>
        Left = 1,

        /// <summary>On one line, the target right of the anchor.</summary>
        Right = 2,

        /// <summary>In one column, the target above the anchor.</summary>
        Top = 3,

        /// <summary>In one column, the target below the anchor.</summary>
        Bottom = 4,

        /// <summary>Side by side with top and bottom edges lined up: fields of one line, such as day, month and year.</summary>
        Multiline = 5,

        /// <summary>The anchor holds the target within its area.</summary>
        Reverse = 6,

        AnchorOnLeft = Right,
        AnchorOnRight = Left,
        AnchorOnTop = Bottom,
        AnchorOnBottom = Top
    }
}
