/*
 * Ranks input priority in four steps, from None at 0 up to High at 3.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal enum InputPriority
    {
        None = 0,

        Low = 1,

        Medium = 2,

        High = 3,
    }
}
