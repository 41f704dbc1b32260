/*
 * Mouse passthrough mode; None, value 0, is the default.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal enum SelectionMousePassthroughMode
    {
        None = 0,

        Hoverable,
    }
}
