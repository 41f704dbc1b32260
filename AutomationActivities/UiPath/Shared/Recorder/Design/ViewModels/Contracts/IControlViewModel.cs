/*
 * View model holding an optional, settable reference to its selection control.
 */
using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal interface IControlViewModel
    {
        ISelectionControl? Control { get; set; }
    }
}
