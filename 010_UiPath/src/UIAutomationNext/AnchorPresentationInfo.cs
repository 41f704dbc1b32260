using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// An anchor of a target as the workflow keeps it and the property grid shows it.
    /// </summary>
    public class AnchorPresentationInfo : Target
    {
    }
}
