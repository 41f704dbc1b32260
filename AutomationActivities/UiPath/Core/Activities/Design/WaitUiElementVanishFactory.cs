namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="WaitUiElementVanish"/> activity.
/// </summary>
public sealed class WaitUiElementVanishFactory : TargetActivityFactory<WaitUiElementVanish>
{
}
