using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor to remove a target.
/// </summary>
[RequestType("target.delete.event")]
internal record TargetDeleteEvent(string Identifier);
