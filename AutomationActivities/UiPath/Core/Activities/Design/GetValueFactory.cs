namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="GetValue"/> activity.
/// </summary>
public sealed class GetValueFactory : TargetActivityFactory<GetValue>
{
}
