/*
 * Holds recommendation handlers registered under strategy ids as factories that build each handler
 * from an IServiceResolver, handles requests asynchronously, and lists the strategy ids that have
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers;

namespace UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;

internal interface IRecommendationHandlerCollection
{
    public void AddHandler(string strategyId, Func<IServiceResolver, IRecommendationHandler> handler);
    Task<RecommendationApplyResult> Handle(RecommendationHandleRequest request);
    IEnumerable<string> GetStrategiesWithHandlers();
}
