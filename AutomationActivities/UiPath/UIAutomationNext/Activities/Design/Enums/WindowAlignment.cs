/*
 * Names the four sides a window can align to: top, left, right and bottom.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Enums;

internal enum WindowAlignment
{
    Top,
    Left,
    Right,
    Bottom
}
