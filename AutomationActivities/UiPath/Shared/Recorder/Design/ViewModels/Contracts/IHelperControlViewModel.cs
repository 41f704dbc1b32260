/*
 * Control view model of the helper. It carries the selection options, the area and whether an
 * empty selection is allowed, and it takes clicks and key presses, with a separate non-interactive
 * key-press path.
 */
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHelperControlViewModel: IControlViewModel
{
    bool AllowEmptySelection { get; set; }

    bool IsSimulated { get; }

    System.Drawing.RectangleF Area { get; set; }

    ISelectionOptions SelectionOptions { get; set; }

    void KeyPress(KeyboardInputEventArgs args);

    void KeyPressNonInteractive(KeyboardInputEventArgs args);

    void MouseClick(MouseInputEventArgs args);
}
