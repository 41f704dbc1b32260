/*
 * Five named values, OnFocus through Off, backed by integers zero to four.
 */
namespace UiPath.UIAutomationNext.Behavior.Enum;

public enum AddUpdateTargetRunningState
{
    OnFocus,
    OnClick,
    OnCursor,
    Background,
    Off
}
