namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Told once when the user dismisses the sync-objects control.
/// </summary>
internal interface ISyncObjectsDismissSubscriber
{
    void SyncObjectsControlDismissed();
}
