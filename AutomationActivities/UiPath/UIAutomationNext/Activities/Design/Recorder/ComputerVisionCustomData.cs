/*
 * Implements ISelectionCustomData as two independent, freely settable boolean auto-properties with
 * no validation or logic.
 */
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class ComputerVisionCustomData : ISelectionCustomData
    {
        public bool IsEnabled { get; set; }
        public bool IsUserChanged { get; set; }
    }
}
