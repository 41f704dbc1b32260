using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor to take a target's screenshot again.
/// </summary>
[RequestType("refreshImage.event")]
internal record RefreshImageEvent(string Identifier);
