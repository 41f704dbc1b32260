using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor to change a variable's default value; it is answered with the outcome.
/// </summary>
[RequestType("modifyVariableDefaultValue.event")]
internal record ModifyVariableDefaultValueEvent(string Name, string DefaultValue);
