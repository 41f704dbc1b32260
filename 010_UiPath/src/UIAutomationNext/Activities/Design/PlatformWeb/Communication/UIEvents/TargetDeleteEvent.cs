using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor to remove a target.
/// </summary>
[RequestType("targetDelete.event")]
internal record TargetDeleteEvent(string Identifier);
