namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// Whether an application may be attached to through the browser's active tab.
/// </summary>
internal enum AttachToActiveTabMode
{
    NotAllowed,
    Allowed,
}
