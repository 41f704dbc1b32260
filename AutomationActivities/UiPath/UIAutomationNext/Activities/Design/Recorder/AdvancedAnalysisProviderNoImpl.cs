/*
 * A no-op advanced analysis provider, exposed only through one shared Instance because the
 * constructor is private. The cache lookup completes with a null cache. The analysis completes
 * with a failure result rather than a faulted task. The refresh throws.
 */
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

/// <summary>
///     Provides a no-op implementation of advanced analysis.
/// </summary>
internal class AdvancedAnalysisProviderNoImpl : IAdvancedAnalysisProvider
{
    public static IAdvancedAnalysisProvider Instance { get; } = new AdvancedAnalysisProviderNoImpl();

    private AdvancedAnalysisProviderNoImpl()
    {
    }

    public Task<IApplicationCache> GetApplicationCacheAsync(
        ITargetDescriptorElement descriptorElement, CancellationToken token)
    {
        // Returns a completed Task with a null cache.
        return Task.FromResult<IApplicationCache>(result: null);
    }

    public Task<AdvancedAnalysisResult> GetAdvancedAnalysisAsync(
        IApplicationCache applicationCache, ITarget target,
        UiPath.UIAutomationNext.Enums.TargetSearchSteps step,
        UiPath.UIAutomationNext.Enums.GetTextMethod defaultTextMethod,
        CancellationToken token)
    {
        // NotImplementedException is not an AdvancedAnalysisException, so the result's
        // ErrorMessage becomes the generic unexpected-operation-result resource string, not the
        // exception's own message.
        return Task.FromResult(result: AdvancedAnalysisResult.FromException(exception: new NotImplementedException()));
    }

    public Task<AdvancedAnalysisResult> RefreshAdvancedAnalysisAsync(
        IAdvancedAnalysisSearchCache searchCache, IUiNodeElementMatch referenceElement, CancellationToken token)
    {
        // The method is not async, so the exception is thrown at the call itself, before any Task
        // exists to await.
        throw new NotImplementedException();
    }
}
