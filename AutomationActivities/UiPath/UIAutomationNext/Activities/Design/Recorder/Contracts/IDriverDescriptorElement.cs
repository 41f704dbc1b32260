/*
 * Descriptor element contract that adds two IUiNodeX references, UiNode and NodeX, plus the
 * selection's result code.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Recorder;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    internal interface IDriverDescriptorElement : IDescriptorElement
    {
        IUiNodeX UiNode { get; }
        IUiNodeX NodeX { get; }
        SelectionResultCode SelectionResult { get; }
    }
}
