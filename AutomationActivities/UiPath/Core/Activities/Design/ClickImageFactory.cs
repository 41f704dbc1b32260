namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the ClickImage activity.
    /// </summary>
    public sealed class ClickImageFactory : TargetActivityFactory<ClickImage>
    {
    }
}
