using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor when a target's details are opened or closed.
/// </summary>
[RequestType("target.expand.event")]
internal record TargetExpandEvent(string Identifier, bool IsExpanded);
