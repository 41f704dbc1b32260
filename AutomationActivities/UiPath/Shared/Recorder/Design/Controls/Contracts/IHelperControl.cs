/*
 * A selection control that also accepts keyboard input through KeyPress.
 */
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.Controls.Contracts;

internal interface IHelperControl : ISelectionControl
{
    void KeyPress(KeyboardInputEventArgs args);
}
