namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="CloseApplication"/> activity.
/// </summary>
public sealed class CloseApplicationFactory : TargetActivityFactory<CloseApplication>
{
}
