namespace UiPath.Core.Activities
{
    /// <summary>
    /// The point of the element that the cursor goes to, before the offsets are added; with None
    /// only the offsets place it.
    /// </summary>
    public enum Position
    {
        Center,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        None,
    }
}
