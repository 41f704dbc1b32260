/*
 * Segment between two points whose Length is the Manhattan distance, e.g. (0,0) to (3,4) gives 7.
 */
using System;
using System.Drawing;

namespace UiPath.Semantic.Activities.Models;

internal class Line
{
    public Line(Point p1, Point p2)
    {
        Length = Math.Abs(p1.X - p2.X) + Math.Abs(p1.Y - p2.Y);
        P1 = p1;
        P2 = p2;
    }

    public Point P1 { get; }

    public Point P2 { get; }

    public int Length { get; }

    public override string ToString()
    {
        return $"P1=[{P1}], P2=[{P2}], Length={Length}";
    }

    /// <summary>
    /// Zero-length segment at the origin.
    /// </summary>
    public static readonly Line Empty = new(Point.Empty, Point.Empty);
}
