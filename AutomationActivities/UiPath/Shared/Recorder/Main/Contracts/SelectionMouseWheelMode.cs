/*
 * Mouse wheel handling during selection; Disabled, value 0, is the default.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal enum SelectionMouseWheelMode
    {
        Disabled = 0,

        Enabled,
    }
}
