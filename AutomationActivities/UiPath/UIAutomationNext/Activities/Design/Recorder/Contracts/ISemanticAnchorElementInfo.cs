using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    /// <summary>
    /// An anchor that semantic selection found; it is always part of the selection's snapshot.
    /// </summary>
    internal interface ISemanticAnchorElementInfo : IIdleElementInfo
    {
    }
}
