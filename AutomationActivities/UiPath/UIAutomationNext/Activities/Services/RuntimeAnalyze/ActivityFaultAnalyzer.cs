using System.Diagnostics;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// Walks the registered analyzer collections in their order and gathers what they detect, the
/// statistics of each analyzer and, when asked, a screenshot of the application.
/// </summary>
internal class ActivityFaultAnalyzer : IActivityFaultAnalyzer
{
    private readonly IDriverApplicationService _driverApplicationService;
    private readonly IActivityFaultAnalyzersRegistry _analyzersRegistry;

    public ActivityFaultAnalyzer(IDriverApplicationService driverApplicationService, IUiDpiService uiDpiService, IImageService imageService,
        IActivityFaultAnalyzersRegistry analyzersRegistry, ITargetFindService targetFindService)
    {
        _driverApplicationService = driverApplicationService;
        _analyzersRegistry = analyzersRegistry;
    }

    /// <summary>
    /// Every collection runs, but one flagged to skip after a popup or a minimized application
    /// does not once an earlier collection found one.
    /// </summary>
    public async Task<AnalysisResult> CollectData(ActivityRuntimeTargetContext context, bool collectImages, CollectDataSettings settings, CancellationToken token)
    {
        var stopwatch = Stopwatch.StartNew();
        var result = AnalysisResult.From(context.ActivityException);
        if (collectImages && context.TargetAppNode != null)
        {
            result.Images = new[]
            {
                new CollectedImage
                {
                    Content = await _driverApplicationService.GetWindowImageAsync(context.TargetAppNode),
                    Name = "Main window",
                    IsApplication = true,
                    CollectTime = CollectTime.BeforeRecovery
                }
            };
        }

        var collections = _analyzersRegistry.GetAnalyzers()
            .Cast<ActivityFaultAnalyzerAbstractCollection>()
            .Concat(_analyzersRegistry.GetParallelAnalyzers());
        await RunAsync(collections, context, settings, result, token);

        result.AnalysisTimeTaken = stopwatch.ElapsedMilliseconds;
        return result;
    }

    /// <summary>
    /// Adds what the alternative target analyzers find to the given result.
    /// </summary>
    public async Task<AnalysisResult> CollectAlternativeTargetsData(ActivityRuntimeTargetContext context, AnalysisResult analysisResult, CollectDataSettings settings, CancellationToken token)
    {
        await RunAsync(_analyzersRegistry.GetTargetAnalyzers(), context, settings, analysisResult, token);
        return analysisResult;
    }

    /// <summary>
    /// The exception of the first analysis, in the order they ran, whose analyzer turns its
    /// detections into one; null when none does.
    /// </summary>
    public UiAutomationException GenerateException(AnalysisResult result, RecoveryInfo recoveryInfo, CancellationToken token)
    {
        return result.AnalysisInformation
            .Where(a => a.Detections?.Count > 0)
            .Select(a => a.SourceStrategy.GenerateExceptionFromDetection(a.Detections, result.Exception, token))
            .FirstOrDefault(e => e != null);
    }

    private static async Task RunAsync(IEnumerable<ActivityFaultAnalyzerAbstractCollection> collections, ActivityRuntimeTargetContext context,
        CollectDataSettings settings, AnalysisResult result, CancellationToken token)
    {
        foreach (var collection in collections)
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            var flags = (collection as ActivityFaultAnalyzerCollection)?.ExecutionFlags ?? ActivityFaultAnalyzerCollectionFlags.None;
            var detections = result.AnalysisInformation.SelectMany(a => a.Detections ?? []).ToList();
            if (flags.HasFlag(ActivityFaultAnalyzerCollectionFlags.SkipWhenPopupDetected) && detections.OfType<PopupDetection>().Any() ||
                flags.HasFlag(ActivityFaultAnalyzerCollectionFlags.SkipWhenAppIsMinimized) && detections.OfType<ApplicationIsMinimizedDetection>().Any())
            {
                continue;
            }

            var collected = await collection.AnalyzeAsync(context, settings, token);
            collected.AnalysisInformation.ForEach(result.AnalysisInformation.Add);
            collected.Statistics.ForEach(result.AnalyzersStatistics.Add);
        }
    }
}
