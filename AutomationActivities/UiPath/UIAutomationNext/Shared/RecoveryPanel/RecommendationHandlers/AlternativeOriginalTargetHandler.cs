/*
 * Applies a recovery recommendation by lengthening an activity's timeout by the extra wait that
 * the target detection reported, on top of the timeout recorded at runtime.
 */
using System.Activities.Presentation.Model;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers;

internal class AlternativeOriginalTargetHandler : IRecommendationHandler
{
    private readonly IDispatcherService _dispatcherService;

    public AlternativeOriginalTargetHandler(IDispatcherService dispatcherService)
    {
        _dispatcherService = dispatcherService;
    }

    public async Task<RecommendationApplyResult> Apply(RecommendationHandleRequest request)
    {
        // Only makes the method async; all the work below runs synchronously.
        await Task.CompletedTask;

        if (request.Detection is not TargetDetection detection)
        {
            return RecommendationApplyResult.Failed();
        }

        if (request.ModelItem.GetCurrentValue() is not TargetBase)
        {
            return RecommendationApplyResult.Failed("Target activity is not valid");
        }

        // Milliseconds; the recorded activity timeout defaults to 30,000 when runtime info or its
        // timeout is absent. Example: extra wait 10,000 plus 30,000 gives 40,000, written as 40.0
        // seconds.
        int totalInMilliseconds = detection.ExtraWaitTimeout
                                + (request.CollectedData.RuntimeInfo?.ActivityTimeout ?? 30_000);

        // The model item is changed on the dispatcher, and Invoke waits for that before Applied is
        // returned.
        _dispatcherService.Invoke(() =>
        {
            request.ModelItem.SetInArgumentValue("Timeout", totalInMilliseconds / 1000.0);
        });

        return RecommendationApplyResult.Applied();
    }
}
