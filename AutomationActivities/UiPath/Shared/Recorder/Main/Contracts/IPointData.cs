/*
 * Mutable point with X, Y and an anchoring position that can be reset, checked for emptiness and
 * copied from another point.
 */
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface IPointData
    {
        PointAnchoring Position { get; set; }

        int X { get; set; }

        int Y { get; set; }

        bool IsEmpty { get; }

        void Reset();

        void Copy(IPointData pointData);
    }
}
