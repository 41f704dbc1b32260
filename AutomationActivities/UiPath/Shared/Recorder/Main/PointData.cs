using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Main
{
    /// <summary>
    /// A click point as an offset from an anchoring position of its element. Position only, with
    /// no offset, counts as empty.
    /// </summary>
    internal class PointData : IPointData
    {
        public PointAnchoring Position { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public bool IsEmpty => Position == PointAnchoring.Center && X == 0 && Y == 0;

        public void Reset()
        {
            Position = PointAnchoring.Center;
            X = 0;
            Y = 0;
        }

        public void Copy(IPointData pointData)
        {
            Position = pointData.Position;
            X = pointData.X;
            Y = pointData.Y;
        }
    }
}
