using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor to highlight the matches of a target's search step.
/// </summary>
[RequestType("showMatches.event")]
internal record ShowMatchesEvent(string Identifier, TargetSearchSteps SearchStep);
