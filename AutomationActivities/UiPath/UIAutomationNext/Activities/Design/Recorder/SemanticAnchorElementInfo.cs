/*
 * Wraps an existing element info as a semantic anchor whose IsIncludedInSnapshot is fixed to true,
 * whatever its base class reports.
 */
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class SemanticAnchorElementInfo : IdleElementInfo, ISemanticAnchorElementInfo
    {
        public SemanticAnchorElementInfo(IElementInfo element) : base(element)
        {
        }

        public override bool IsIncludedInSnapshot => true;
    }
}
