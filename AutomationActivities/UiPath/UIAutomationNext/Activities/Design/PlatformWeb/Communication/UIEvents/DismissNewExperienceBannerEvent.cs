/*
 * Event with no payload; only its dismiss-new-experience-banner request type identifies it.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

[RequestType("dismissNewExperienceBanner.event")]
internal class DismissNewExperienceBannerEvent
{

}
