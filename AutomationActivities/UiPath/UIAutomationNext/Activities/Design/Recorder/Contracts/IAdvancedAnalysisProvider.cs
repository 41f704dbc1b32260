using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;

/// <summary>
/// AdvancedAnalysisProvider is a wrapper for all Advanced Analysis methods so that there's only one Pipe instance in use during such operations.
/// </summary>
internal interface IAdvancedAnalysisProvider
{
    /// <summary>
    /// The cache this returns is the input to GetAdvancedAnalysisAsync, so it is fetched first and
    /// reused across analyses of the same application.
    /// </summary>
    Task<IApplicationCache> GetApplicationCacheAsync(ITargetDescriptorElement descriptorElement, CancellationToken token);
    Task<AdvancedAnalysisResult> GetAdvancedAnalysisAsync(IApplicationCache applicationCache, ITarget target, TargetSearchSteps step, GetTextMethod defaultTextMethod, CancellationToken token);
    /// <summary>
    /// Reuses a prior search cache instead of an application cache; the reference element may be
    /// null.
    /// </summary>
    Task<AdvancedAnalysisResult> RefreshAdvancedAnalysisAsync(IAdvancedAnalysisSearchCache searchCache, IUiNodeElementMatch? referenceElement, CancellationToken token);
}
