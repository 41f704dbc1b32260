namespace UiPath.Shared.Recorder.Enums
{
    /// <summary>
    /// Where a click point is anchored on its element. The names match NPosition, which converts
    /// to and from it by name.
    /// </summary>
    internal enum PointAnchoring
    {
        Center = 0,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }
}
