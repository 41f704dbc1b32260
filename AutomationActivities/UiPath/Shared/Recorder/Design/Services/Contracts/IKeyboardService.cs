/*
 * Reads the keyboard modifier state as a ModifierKeys value.
 */
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Services.Contracts
{
    internal interface IKeyboardService
    {
        ModifierKeys GetKeyboardModifiers();
    }
}
