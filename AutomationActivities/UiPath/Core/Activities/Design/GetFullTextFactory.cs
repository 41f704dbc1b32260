namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="GetFullText"/> activity.
/// </summary>
public sealed class GetFullTextFactory : TargetActivityFactory<GetFullText>
{
}
