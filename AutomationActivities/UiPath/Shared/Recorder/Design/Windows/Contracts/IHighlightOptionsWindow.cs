/*
 * Input-handling window with one extra member, a click taking mouse arguments.
 */
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IHighlightOptionsWindow : IInputHandlerWindow
    {
        void Click(MouseInputEventArgs args);
    }
}
