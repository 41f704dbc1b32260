namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Factory for the <see cref="WaitImageAppear"/> activity.
    /// </summary>
    public sealed class WaitImageAppearFactory : TargetActivityFactory<WaitImageAppear>
    {
    }
}
