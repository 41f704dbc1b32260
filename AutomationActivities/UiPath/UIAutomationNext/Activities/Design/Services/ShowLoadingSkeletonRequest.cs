/*
 * A request carrying ShowFunc, LoadingMessage and Theme, which defaults to 0, under the name
 * "showLoadingSkeleton".
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal record ShowLoadingSkeletonRequest(string ShowFunc, string LoadingMessage, int Theme = 0) : UiaSkeletonBaseRequest("showLoadingSkeleton");
}
