/*
 * Eleven action kinds, numbered implicitly from Click at 0 to CheckElement at 10.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal enum WingmanActionType
    {
        Click,

        TypeInto,

        SelectItem,

        Check,

        GetText,

        Hover,

        KeyboardShortcut,

        TakeScreenshot,

        GetAttribute,

        MouseScroll,

        CheckElement,
    }
}
