using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor after a variable was put into a target's selector.
/// </summary>
[RequestType("variableAdded.event")]
internal record VariableAddedEvent(string Identifier, string VariableName, string OldVariableName, string ReplacedText, bool IsEditMode);
