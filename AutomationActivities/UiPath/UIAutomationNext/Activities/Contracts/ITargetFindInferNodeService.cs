/*
 * Service contract inferring nodes in two ways. One works from a find request, a context and a
 * search result and returns nothing; the other takes a region within an application and returns an
 * IUiNodeX.
 */
using System.Drawing;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Activities.Contracts;

internal interface ITargetFindInferNodeService : IService
{
    Task InferNodeAsync(ITargetFindRequest request, IRuntimeContext runtimeContext, ISearchResult searchResult);

    Task<IUiNodeX> InferNodeAsync(Rectangle clientRegion, IUiNodeX application, VisionCategoryType categoryType, SelectionActivityType activityType);
}
