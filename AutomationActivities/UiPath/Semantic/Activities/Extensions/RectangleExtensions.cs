/*
 * Geometry helpers for System.Drawing rectangles: relation data against an anchor, centers,
 * overlap share, choosing the nearer rectangle by center, and emptiness checks. ClosestByPosition
 * builds on Center and SquareDistanceTo.
 */
using UiPath.Shared.Anchor2;
using System.Drawing;

namespace UiPath.Semantic.Activities.Extensions;

internal static class RectangleExtensions
{
    /// <summary>
    /// Options used by the two-argument overload: all position factors, responsive mode off and the
    /// default thresholds.
    /// </summary>
    private static readonly IRelationOptions s_relationOptions = new RelationOptions
    {
        Factors = PositionFactors.All,
        IsResponsiveEnabled = false,
        Provider = DefaultThresholdProvider.Instance,
    };
    public static ElementRelationData GetElementRelationData(this Rectangle target, Rectangle anchor)
    {
        return ElementRelationData.Create(s_relationOptions, target, anchor);
    }

    public static ElementRelationData GetElementRelationData(this Rectangle target, Rectangle anchor, IRelationOptions options)
    {
        return ElementRelationData.Create(options, target, anchor);
    }

    /// <summary>
    /// Integer division rounds toward zero, so Left 10 with Width 5 gives X 12.
    /// </summary>
    public static Point Center(this Rectangle rectangle) =>
        new Point(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);

    /// <summary>
    /// Whether at least the given share of the other rectangle's area lies within this one.
    /// </summary>
    public static bool Contains(this Rectangle rectangle, Rectangle other, double share)
    {
        // Disjoint rectangles intersect to an empty rectangle, which gives a share of 0.
        var intersection = Rectangle.Intersect(rectangle, other);
        double otherArea = other.Width * other.Height;
        // An other rectangle with zero area yields false. Example: other is 10×10 (area 100) and
        // the overlap is 5×10 (50), a ratio of 0.5, so share 0.5 passes and 0.6 fails.
        return otherArea > 0 && intersection.Width * (double)intersection.Height / otherArea >= share;
    }

    /// <summary>
    /// Of the two rectangles, the one whose center lies nearer to this rectangle's center; the
    /// first on a tie.
    /// </summary>
    public static Rectangle ClosestByPosition(this Rectangle rectangle, Rectangle first, Rectangle second)
    {
        var center = rectangle.Center();
        // Squared distances order the same as real ones. The strict comparison keeps first on a
        // tie.
        return center.SquareDistanceTo(second.Center()) < center.SquareDistanceTo(first.Center()) ? second : first;
    }

    public static int SquareDistanceTo(this Point point, Point other)
    {
        var dx = point.X - other.X;
        var dy = point.Y - other.Y;
        return dx * dx + dy * dy;
    }

    public static bool IsNullOrEmpty(this Rectangle rectangle) => rectangle.IsEmpty;

    /// <summary>
    /// Null counts as empty.
    /// </summary>
    public static bool IsNullOrEmpty(this Rectangle? rectangle) => rectangle is not { } value || value.IsEmpty;
}
