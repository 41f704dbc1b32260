namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="FindText"/> activity.
/// </summary>
public sealed class FindTextFactory : TargetActivityFactory<FindText>
{
}
