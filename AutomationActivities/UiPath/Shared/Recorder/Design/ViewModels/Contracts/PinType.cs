/*
 * Names three pin states; None, with value 0, is the enum default.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal enum PinType
    {
        None = 0,

        Active = 1,

        Idle = 2,
    }
}
