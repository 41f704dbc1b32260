/*
 * Names the four corners where an element badge can be placed.
 */
namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal enum ElementBadgePosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
