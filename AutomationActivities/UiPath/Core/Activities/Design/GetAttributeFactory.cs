namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="GetAttribute"/> activity.
/// </summary>
public sealed class GetAttributeFactory : TargetActivityFactory<GetAttribute>
{
}
