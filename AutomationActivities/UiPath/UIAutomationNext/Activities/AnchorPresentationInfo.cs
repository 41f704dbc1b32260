namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// An anchor of a target as the workflow keeps it and the property grid shows it.
    /// </summary>
    public class AnchorPresentationInfo : Target
    {
    }
}
