using System.Drawing;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// A line segment between two points.
    /// </summary>
    internal readonly struct SegmentF
    {
        public SegmentF(PointF from, PointF to)
        {
            From = from;
            To = to;
        }

        public PointF From { get; }

        public PointF To { get; }
    }
}
