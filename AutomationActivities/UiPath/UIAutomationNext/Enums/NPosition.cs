namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The point of a target that an offset starts from. The anchoring names match
    /// PointAnchoring's, which NPositionExtensions converts by name.
    /// </summary>
    public enum NPosition
    {
        Center,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Left,
        Exact,
        Absolute,
    }
}
