using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor to make a variable; it is answered with the outcome.
/// </summary>
[RequestType("addVariable.event")]
internal record AddVariableEvent(string Name, string DefaultValue, VariableType VariableType);
