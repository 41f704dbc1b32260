namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="OnImageVanish"/> activity.
/// </summary>
public sealed class OnImageVanishFactory : TargetActivityFactory<OnImageVanish>
{
}
