/*
 * Adds mouse-up and key-up handlers to a selection control. The explicit public modifiers match
 * the default accessibility of interface members.
 */
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts
{
    internal interface IObjectSelectorControl : ISelectionControl
    {
        public void OnMouseUp(MouseInputEventArgs args);
        public void OnKeyUp(KeyboardInputEventArgs args);
    }
}
