/*
 * Describes the input behind an element action: optional mouse button, position and click mode,
 * plus modifier keys.
 */
using System.Drawing;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IElementActionInfo
    {
        MouseButton? MouseButton { get; set; }

        Point? MousePosition { get; set; }

        ClickMode? ClickMode { get; }

        ModifierKeys ModifierKeys { get; set; }
    }
}
