/*
 * Window whose content is a settable selection control view model.
 */
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IPopupWindow : IWindow
    {
        ISelectionControlViewModel Content { get; set; }
    }
}
