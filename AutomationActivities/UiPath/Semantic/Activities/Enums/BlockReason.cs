/*
 * Block reasons where only PopupDetected carries a localized description, taken from a resource
 * key.
 */
using UiPath.UIAutomationNext.Attributes;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.Semantic.Activities.Enums;

internal enum BlockReason
{
    None,
    [LocalizedDescription(nameof(Resources.SemaExecutionPopupBlocked
        ))]
    PopupDetected
}
