/*
 * A request with no payload whose base receives the name "initializeSelectionScreen".
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal record InitializeSelectionScreenRequest() : UiaSkeletonBaseRequest("initializeSelectionScreen");
}
