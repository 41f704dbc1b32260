using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>The window of the action picker: it shows the picker's control and passes clicks to it.</summary>
    internal class ActionPickerWindowViewModel : BaseViewModel, IActionPickerWindowViewModel
    {
        public ActionPickerWindowViewModel(IActionPickerControlViewModel controlViewModel)
        {
            ControlViewModel = controlViewModel;
            // Sets the back link from the control to this window. A null control throws here.
            controlViewModel.WindowViewModel = this;
        }

        public IActionPickerControlViewModel ControlViewModel { get; }

        public IActionPickerWindow Window { get; set; }

        public void Click(MouseInputEventArgs args)
        {
            ControlViewModel.Click(args);
        }

        public void Close()
        {
            // Does nothing until a window has been assigned.
            Window?.Close();
        }
    }
}
