/*
 * Event with no payload; only its toggle-enable-new-experience request type identifies it.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;

[RequestType("toggleEnableNewExperience.event")]
internal class ToggleEnableNewExperienceEvent
{

}
