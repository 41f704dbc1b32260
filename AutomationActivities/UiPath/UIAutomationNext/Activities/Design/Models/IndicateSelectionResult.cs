/*
 * Result of an indicate selection: none, confirmed or cancelled.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal enum IndicateSelectionResult
{
    None,
    Confirm,
    Cancel
}
