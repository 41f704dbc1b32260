/*
 * Maps recommendation strategy ids to handler factories and applies the matching handler to a
 * request. Each Handle call builds a new handler from the resolver and runs its Apply on the
 * dispatcher, turning exceptions into a failed result.
 */
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers;

namespace UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;

internal class RecommendationHandlerCollection : IRecommendationHandlerCollection
{
    private readonly IServiceResolver _resolver;
    private readonly IDispatcherService _dispatcherService;

    private readonly Dictionary<string, Lazy<Func<IServiceResolver, IRecommendationHandler>>>
        _recommendationHandlers = new();

    
    public RecommendationHandlerCollection(IServiceResolver resolver, IDispatcherService dispatcherService)
    {
        _resolver = resolver;
        _dispatcherService = dispatcherService;
    }
    
    public void AddHandler(string strategyId, Func<IServiceResolver, IRecommendationHandler> handler)
    {
        // Dictionary.Add throws on a duplicate strategy id; the Lazy only returns the given
        // factory, so handlers are still created per request.
        _recommendationHandlers.Add(strategyId, new Lazy<Func<IServiceResolver, IRecommendationHandler>>(() => handler));
    }

    public async Task<RecommendationApplyResult> Handle(RecommendationHandleRequest request)
    {
        if (!_recommendationHandlers.TryGetValue(request.AnalysisInformation.Id, out var handlerFactory))
        {
            // Unknown ids return null, distinct from both the failed and the canceled results.
            return null;
        }

        try
        {
            var handler = handlerFactory.Value.Invoke(_resolver);
            return await _dispatcherService.InvokeAsync(() => handler.Apply(request));
        }
        catch (Exception e)
        {
            // Exceptions from building the handler or from the awaited dispatcher call become
            // Failed, carrying the exception message.
            return RecommendationApplyResult.Failed(e.Message);
        }
    }

    public IEnumerable<string> GetStrategiesWithHandlers()
    {
        return _recommendationHandlers.Keys;
    }
}
