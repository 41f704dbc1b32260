/*
 * Names computer-use UI actions: mouse moves, clicks, drags, typing, keys, screenshots and
 * scrolls.
 */
namespace UiPath.UIAutomationNext.Services;

internal enum ComputerUseUIActionType
{
    Unknown,
    MouseMove,
    LeftClick,
    RightClick,
    MiddleClick,
    DoubleClick,
    LeftClickDrag,
    TypeInto,
    Key,
    Screenshot,
    ScrollUp,
    ScrollDown
}
