/*
 * Payload-free command identified only by its navigateBack.command request type name.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication;

// ReSharper disable ConvertToPrimaryConstructor
namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands;

[RequestType("navigateBack.command")]
class NavigateBackCommand
{
}
