/*
 * Contract for one recommendation handler, which asynchronously applies a handle request and
 * returns the apply result.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers;

namespace UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;

internal interface IRecommendationHandler
{
    Task<RecommendationApplyResult> Apply(RecommendationHandleRequest request);
}
