namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the <see cref="ClickText"/> activity.
    /// </summary>
    public sealed class ClickTextFactory : TargetActivityFactory<ClickText>
    {
    }
}
