/*
 * Helper control view model contract that adds pause, cancel and stop operations.
 */
using UiPath.UIAutomationNext.Activities.Design;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal interface IDefaultHelperControlViewModel : IHelperControlViewModel
    {
        void Pause();
        void Cancel();
        void Stop();
    }
}
