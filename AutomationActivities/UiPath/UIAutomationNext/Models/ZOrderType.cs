namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The side of a window in the Z order that the window finder looks at.
    /// </summary>
    internal enum ZOrderType
    {
        Top
    }
}
