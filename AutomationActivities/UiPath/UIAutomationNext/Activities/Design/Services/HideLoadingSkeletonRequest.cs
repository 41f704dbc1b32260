/*
 * A request with no payload whose base receives the name "hideLoadingSkeleton".
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal record HideLoadingSkeletonRequest() : UiaSkeletonBaseRequest("hideLoadingSkeleton");
}
