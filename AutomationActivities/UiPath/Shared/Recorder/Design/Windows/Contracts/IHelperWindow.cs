/*
 * Resizable window that takes mouse clicks and reports whether its own button is hovered.
 */
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IHelperWindow : IResizableWindow
    {
        void Click(MouseInputEventArgs args);

        bool IsOwnButtonHovered();
    }
}
