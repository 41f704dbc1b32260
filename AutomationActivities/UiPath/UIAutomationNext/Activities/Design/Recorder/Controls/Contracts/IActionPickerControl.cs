/*
 * Adds click dispatch and a hit test against a cursor point to a selection control.
 */
using System.Drawing;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts
{
    internal interface IActionPickerControl : ISelectionControl
    {
        void Click(MouseInputEventArgs args);
        bool IsMouseOver(Point cursorPosition);
    }
}
