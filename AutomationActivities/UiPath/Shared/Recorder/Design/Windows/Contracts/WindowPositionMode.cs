/*
 * Chooses whether a window is placed relative to the application or to an element.
 */
namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal enum WindowPositionMode
    {
        RelativeToApplication = 0,

        RelativeToElement = 1,
    }
}
