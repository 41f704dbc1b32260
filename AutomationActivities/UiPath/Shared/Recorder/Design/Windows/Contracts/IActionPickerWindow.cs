/*
 * Input-handling window that adds a mouse click call and show and hide calls, whose show returns a
 * bool.
 */
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IActionPickerWindow : IInputHandlerWindow
    {
        void Click(MouseInputEventArgs args);

        bool SafeShow();

        void SafeHide();
    }
}
