namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="OnUiElementVanish"/> activity.
/// </summary>
public sealed class OnUiElementVanishFactory : TargetActivityFactory<OnUiElementVanish>
{
}
