namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="OnImageAppear"/> activity.
/// </summary>
public sealed class OnImageAppearFactory : TargetActivityFactory<OnImageAppear>
{
}
