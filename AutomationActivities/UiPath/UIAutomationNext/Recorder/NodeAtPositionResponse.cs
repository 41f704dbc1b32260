using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Recorder;

internal record NodeAtPositionResponse(IUiNodeX Node, SelectionResultCode ResultCode) : INodeAtPositionResponse;
