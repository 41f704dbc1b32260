using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;

/// <summary>
/// This service provides advanced analysis for target anchorable activities
/// </summary>
internal interface IAdvancedAnalysisService
{
    /// <summary>
    /// Get the advanced analysis for the given target anchorable.
    /// </summary>
    /// <param name="request">The advanced analysis request.</param>
    /// <param name="token">The cancellation token.</param>
    /// <returns> The advanced analysis result.</returns>
    Task<AdvancedAnalysisResult> GetAdvancedAnalysisAsync(AdvancedAnalysisRequest request, CancellationToken token);

    /// <summary>
    /// Refresh the advanced analysis for the given advanced analysis request.
    /// </summary>
    /// <param name="request">The refresh request.</param>
    /// <param name="token">The cancellation token.</param>
    /// <returns>The advanced analysis result.</returns>
    Task<AdvancedAnalysisResult> RefreshAdvancedAnalysisAsync(RefreshAdvancedAnalysisRequest request, CancellationToken token);
}
