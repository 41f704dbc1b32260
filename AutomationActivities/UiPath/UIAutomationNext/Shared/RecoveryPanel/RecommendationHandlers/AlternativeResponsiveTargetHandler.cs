/*
 * Applies a recovery recommendation by replacing the activity's target with a copy marked
 * responsive.
 */
using System.Activities.Presentation.Model;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers;

internal class AlternativeResponsiveTargetHandler : IRecommendationHandler
{
    private readonly IDispatcherService _dispatcherService;

    public AlternativeResponsiveTargetHandler(IDispatcherService dispatcherService)
    {
        _dispatcherService = dispatcherService;
    }

    public async Task<RecommendationApplyResult> Apply(RecommendationHandleRequest request)
    {
        await Task.CompletedTask;

        // retrieve target from activity and set IsResponsive to true
        if (request.ModelItem.GetCurrentValue() is not TargetBase targetBase)
        {
            return RecommendationApplyResult.Failed("Target activity is not valid");
        }

        // The copy is the one changed, so the target the activity currently holds is not mutated
        // outside the edit scope.
        var responsiveTarget = targetBase.Target.DeepCopy();

        responsiveTarget.IsResponsive = true;

        // The property set runs on the dispatcher inside one editing scope, and Complete commits
        // it as a single change before Applied is returned to the caller.
        return await _dispatcherService.InvokeAsync(() =>
                {
                    using (var scope = request.ModelItem.BeginEdit())
                    {
                        request.ModelItem.Properties["Target"]?.SetValue(responsiveTarget);

                        scope.Complete();
                    }

                    return RecommendationApplyResult.Applied();
                });
    }
}
