/*
 * Window-side view model of the action picker: it holds the window and exposes the same Click and
 * Close calls as its control counterpart.
 */
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IActionPickerWindowViewModel: IBaseViewModel
{
    IActionPickerWindow Window { get; set; }

    void Click(MouseInputEventArgs args);

    void Close();
}
