/*
 * Empty record whose RequestType attribute gives it the confirmActivitiesSelection.event message
 * type.
 */
using System.Text.Json.Serialization;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;


[RequestType("confirmActivitiesSelection.event")]
internal record ConfirmActivitiesSelection();
