using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor to stop highlighting a target's matches.
/// </summary>
[RequestType("hideMatches.event")]
internal record HideMatchesEvent(string Identifier);
