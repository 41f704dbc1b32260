using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor to rename a variable; it is answered with the outcome.
/// </summary>
[RequestType("modifyVariableName.event")]
internal record ModifyVariableNameEvent(string Name, string NewName);
