namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="GetVisibleText"/> activity.
/// </summary>
public sealed class GetVisibleTextFactory : TargetActivityFactory<GetVisibleText>
{
}
