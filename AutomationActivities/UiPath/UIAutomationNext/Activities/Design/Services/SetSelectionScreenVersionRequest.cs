/*
 * A request carrying a Version string, while its base receives the name
 * "setSelectionScreenVersion".
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal record SetSelectionScreenVersionRequest(string Version) : UiaSkeletonBaseRequest("setSelectionScreenVersion");
}
