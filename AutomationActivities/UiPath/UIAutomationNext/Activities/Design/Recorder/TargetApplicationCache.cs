using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// The application of the last pick: its process, its live node and the description made of
    /// it, reused while the next pick stays in the same application.
    /// </summary>
    internal sealed class TargetApplicationCache
    {
        public TargetApplicationCache(int processId, IUiNodeX uiNodeX, TargetAppModel application)
        {
            ProcessId = processId;
            UiNodeX = uiNodeX;
            Application = application;
        }

        public int ProcessId { get; }

        public IUiNodeX UiNodeX { get; }

        public TargetAppModel Application { get; }
    }
}
