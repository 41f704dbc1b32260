/*
 * Adds a single mouse-click handler, taking the shared recorder's MouseInputEventArgs, to a
 * selection control.
 */
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts
{
    internal interface ISelectionHelperControl : ISelectionControl
    {
        void MouseClick(MouseInputEventArgs args);
    }
}
