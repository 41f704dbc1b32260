/*
 * Control view model that can also be connected to a selection window manager.
 */
using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal interface IBaseWebViewSelectionWindowViewModel : IControlViewModel
    {
        void ConnectSelection(ISelectionWindowManager selectionWindowManager);
    }
}
