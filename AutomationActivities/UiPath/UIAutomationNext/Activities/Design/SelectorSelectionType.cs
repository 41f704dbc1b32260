namespace UiPath.UIAutomationNext.Activities.Design
{
    /// <summary>
    /// Whether a selector property picks the target element or an anchor.
    /// </summary>
    public enum SelectorSelectionType
    {
        Element,
        Anchor,
    }
}
