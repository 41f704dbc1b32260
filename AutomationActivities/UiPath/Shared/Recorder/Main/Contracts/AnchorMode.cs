/*
 * Picks whether an anchor operation adds an anchor or changes one.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal enum AnchorMode
    {
        Add = 0,

        Change = 1,
    }
}
