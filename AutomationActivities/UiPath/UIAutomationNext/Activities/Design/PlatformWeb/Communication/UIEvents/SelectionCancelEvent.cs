using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

/// <summary>
/// Sent by the web editor when the user cancels; it has no payload.
/// </summary>
[RequestType("cancelled.event")]
internal class SelectionCancelEvent
{

}
