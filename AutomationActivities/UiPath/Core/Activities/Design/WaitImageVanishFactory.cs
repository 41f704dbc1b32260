namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="WaitImageVanish"/> activity.
/// </summary>
public sealed class WaitImageVanishFactory : TargetActivityFactory<WaitImageVanish>
{
}
