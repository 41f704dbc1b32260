/*
 * Lets a window be given a preferred height as a double.
 */
namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IPreferredSizeWindow
    {
        void SetPreferredHeight(double height);
    }
}
