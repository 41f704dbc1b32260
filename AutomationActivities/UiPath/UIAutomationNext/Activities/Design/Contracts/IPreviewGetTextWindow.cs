/*
 * Modal window with a nullable dialog result that can expose its native handle.
 */
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IPreviewGetTextWindow : IWindow
    {
        bool? DialogResult { get; set; }

        bool? ShowDialog();

        nint GetHandle();
    }
}
