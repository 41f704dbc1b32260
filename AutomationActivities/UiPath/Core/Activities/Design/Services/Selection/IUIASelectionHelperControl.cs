/*
 * Selection control contract that adds a method for passing mouse click input to the helper.
 */
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.Core.Activities.Design.Services.Selection
{
    internal interface IUIASelectionHelperControl : ISelectionControl
    {
        void MouseClick(MouseInputEventArgs args);
    }
}
