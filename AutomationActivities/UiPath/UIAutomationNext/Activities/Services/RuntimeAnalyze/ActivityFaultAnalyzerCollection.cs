/*
 * Runs a list of fault analyzers against an activity's runtime target context and gathers their
 * analysis results and per-analyzer run statistics. A shared abstract base holds the analyzer list
 * and a performance logger. Its protected helper calls one analyzer and applies
 * SetDetectionsParent to the result. The sequential collection runs analyzers one at a time in
 * list order and can stop early after a non-null result, a named stopping analyzer, or
 * cancellation. The parallel collection starts every analyzer on the thread pool at once and keeps
 * results and statistics in thread-safe bags.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

/// <summary>
/// Holds the results of analyzers that returned non-null, plus one statistics entry for each
/// analyzer attempted, whether it succeeded or failed.
/// </summary>
internal record FaultAnalyzerCollectionResult(
    IList<AnalysisInformation> AnalysisInformation,
    IList<FaultAnalyzerRun> Statistics);

internal abstract class ActivityFaultAnalyzerAbstractCollection : List<IFaultAnalyzer>
{
    protected readonly IPerformanceLogger Logger;

    public abstract Task<FaultAnalyzerCollectionResult> AnalyzeAsync(
        ActivityRuntimeTargetContext context,
        CollectDataSettings settings,
        CancellationToken token);

    protected ActivityFaultAnalyzerAbstractCollection(ITaggedLogger taggedLogger)
    {
        Logger = taggedLogger.GetPerformanceLogger();
    }

    /// <summary>
    /// SetDetectionsParent is applied to the analyzer's result before it is returned to either
    /// collection.
    /// </summary>
    protected async Task<AnalysisInformation?> AnalyzeAsync(ActivityRuntimeTargetContext context,
        IFaultAnalyzer faultAnalyzer, CollectDataSettings settings, CancellationToken token)
    {
        var data = await faultAnalyzer.AnalyzeAsync(context, settings, token);
        data.SetDetectionsParent();
        return data;
    }
}

internal class ActivityFaultAnalyzerCollection : ActivityFaultAnalyzerAbstractCollection
{
    /// <summary>
    /// These names are compared case-insensitively against analyzer type names, and are only
    /// checked when ExecuteAll is set; null means no analyzer forces a stop.
    /// </summary>
    private readonly ISet<string>? _stoppingAnalyzerNames;
    private readonly ActivityFaultAnalyzerCollectionFlags _flags;

    public ActivityFaultAnalyzerCollection(ITaggedLoggerFactory loggerFactory)
        : this(loggerFactory, ActivityFaultAnalyzerCollectionFlags.None, null)
    {
    }

    public ActivityFaultAnalyzerCollection(ITaggedLoggerFactory loggerFactory,
        ActivityFaultAnalyzerCollectionFlags flags, ISet<string>? stoppingAnalyzerNames = null)
        : base(loggerFactory.Create<ActivityFaultAnalyzerCollection>())
    {
        _flags = flags;
        _stoppingAnalyzerNames = stoppingAnalyzerNames;
    }

    public ActivityFaultAnalyzerCollectionFlags ExecutionFlags => _flags;

    public override async Task<FaultAnalyzerCollectionResult> AnalyzeAsync(
        ActivityRuntimeTargetContext context, CollectDataSettings settings, CancellationToken token)
    {
        var statistics = new List<FaultAnalyzerRun>();
        var results = new List<AnalysisInformation>();

        // With default flags the first analyzer that returns a non-null result wins. Example: for
        // [A returns null, B returns a result, C], A and B get statistics entries, only B's result
        // is kept, and C never runs.
        foreach (var faultAnalyzer in this)
        {
            var analyzerName = faultAnalyzer.GetType().Name;
            Logger.Debug?.Write("Analyzing collection using " + analyzerName);

            try
            {
                // Start is called before each analyzer, and ElapsedMilliseconds is read after it
                // in both the success and failure entries.
                Logger.Start();
                var result = await AnalyzeAsync(context, faultAnalyzer, settings, token);

                statistics.Add(
                    new FaultAnalyzerRun(analyzerName, faultAnalyzer.GetId())
                    {
                        ElapsedMilliseconds = Logger.ElapsedMilliseconds,
                        DetectionsCount = result?.Detections.Count ?? 0
                    });

                if (result is not null)
                {
                    Logger.Debug?.Write("Adding successfully analyzer " + analyzerName);
                    results.Add(result);

                    // Without ExecuteAll the loop ends at the first non-null result, so the
                    // stopping-name check below is reached only when ExecuteAll is set.
                    if (!_flags.HasFlag(ActivityFaultAnalyzerCollectionFlags.ExecuteAll))
                    {
                        Logger.Debug?.Write("Stopping analyzers collection");
                        break;
                    }

                    if (_stoppingAnalyzerNames?.Contains(analyzerName, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        Logger.Debug?.Write(
                            "Stopping analyzers collection because of stopping analyzer " + analyzerName);
                        break;
                    }
                }

                // Cancellation is checked only between analyzers, after the current one finishes.
                // Breaking here returns the results gathered so far instead of throwing.
                if (token.IsCancellationRequested)
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Logger.Error?.Write($"Failed analyzing collection using {analyzerName}: {e}");
                statistics.Add(
                    new FaultAnalyzerRun(analyzerName, faultAnalyzer.GetId())
                    {
                        Exception = e.ToTelemetryException(),
                        ElapsedMilliseconds = Logger.ElapsedMilliseconds
                    });
                e.Trace();
                // Other exceptions are recorded and the loop moves on to the next analyzer. A
                // TaskCanceledException is rethrown, which discards everything gathered so far.
                if (e is TaskCanceledException)
                    throw;
            }
        }

        return new FaultAnalyzerCollectionResult(results, statistics);
    }
}

internal class ActivityFaultAnalyzerParallelCollection : ActivityFaultAnalyzerAbstractCollection
{
    public ActivityFaultAnalyzerParallelCollection(ITaggedLoggerFactory loggerFactory)
        : base(loggerFactory.Create<ActivityFaultAnalyzerParallelCollection>())
    {
    }

    public override async Task<FaultAnalyzerCollectionResult> AnalyzeAsync(
        ActivityRuntimeTargetContext context, CollectDataSettings settings, CancellationToken token)
    {
        var results = new ConcurrentBag<AnalysisInformation>();
        var statistics = new ConcurrentBag<FaultAnalyzerRun>();

        var sw = Stopwatch.StartNew();
        // All analyzers start together and there is no early stop. The inner method catches its
        // own exceptions, but if the token is already cancelled when Task.Run schedules a task,
        // that task is cancelled and awaiting WhenAll throws.
        await Task.WhenAll(this.Select(analyzer => Task.Run(
            () => AnalyzeAsync(context, analyzer, settings, results, statistics, token), token)));
        Logger.Debug?.Write($"Time taken to run tasks: {sw.ElapsedMilliseconds}");

        // The order of the bag contents is not guaranteed to match the analyzer list.
        return new FaultAnalyzerCollectionResult(results.ToList(), statistics.ToList());
    }

    private async Task AnalyzeAsync(ActivityRuntimeTargetContext context, IFaultAnalyzer faultAnalyzer,
        CollectDataSettings settings, ConcurrentBag<AnalysisInformation> results,
        ConcurrentBag<FaultAnalyzerRun> statistics, CancellationToken token)
    {
        // Each run keeps its own stopwatch instead of the shared Logger timer, because the runs
        // overlap.
        var sw = Stopwatch.StartNew();
        var analyzerName = faultAnalyzer.GetType().Name;
        Logger.Debug?.Write("Analyzing collection using " + analyzerName);

        try
        {
            var result = await AnalyzeAsync(context, faultAnalyzer, settings, token);

            statistics.Add(new FaultAnalyzerRun(analyzerName, faultAnalyzer.GetId())
            {
                ElapsedMilliseconds = sw.ElapsedMilliseconds, DetectionsCount = result?.Detections.Count ?? 0,
            });
            
            if (result != null)
            {
                Logger.Debug?.Write("Adding successfully analyzer " + analyzerName);
                results.Add(result);
            }
        }
        catch (Exception e)
        {
            // Unlike the sequential collection, every exception is swallowed here, including
            // cancellation, so one failing analyzer leaves the others' results intact.
            Logger.Error?.Write($"Failed analyzing collection using {analyzerName}: {e}");
            statistics.Add(new FaultAnalyzerRun(analyzerName, faultAnalyzer.GetId())
            {
                Exception = e.ToTelemetryException(), ElapsedMilliseconds = sw.ElapsedMilliseconds,
            });
            e.Trace();
        }
    }
}
