using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Recorder.Contracts;

/// <summary>
/// The element found under a point, and whether the search succeeded.
/// </summary>
internal interface INodeAtPositionResponse
{
    IUiNodeX Node { get; }

    SelectionResultCode ResultCode { get; }
}
