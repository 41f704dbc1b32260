namespace UiPath.Core.Activities.Design;

/// <summary>
/// Factory for the <see cref="SendHotkey"/> activity.
/// </summary>
public sealed class SendHotkeyFactory : TargetActivityFactory<SendHotkey>
{
}
