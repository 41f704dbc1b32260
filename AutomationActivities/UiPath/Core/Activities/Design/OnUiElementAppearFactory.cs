namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="OnUiElementAppear"/> activity.
/// </summary>
public sealed class OnUiElementAppearFactory : TargetActivityFactory<OnUiElementAppear>
{
}
