namespace UiPath.Core.Activities
{
    /// <summary>
    /// The anchor an anchor-based activity hands to its action.
    /// </summary>
    public class Anchor
    {
    }
}
