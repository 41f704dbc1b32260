/*
 * Runs fault analysis for a UI activity whose target failed, then turns the findings into recovery
 * information. Non-target detections such as popups go first to the registered recovery handlers.
 * Only when that does not fully succeed is an alternative target chosen from the target
 * detections. The choice follows a fixed priority of inference methods, then falls back to a vote
 * over the screen rectangles that different analysis strategies found. An exhaustive mode analyses
 * the target and each anchor one at a time. It rebuilds a target-with-anchors from the accepted
 * pieces and checks each combination with a live search. The per-step analysis results are
 * collected so they can be reported alongside the chosen target.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Activities.Helpers;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class ActivityRecoveryService : IActivityRecoveryService
{
    /// <summary>
    /// Fraction of a target's own rectangle that another strategy's rectangle must cover to count
    /// as a vote. For example, a 100x100 rectangle overlapped by an 85x100 area gives 0.85, which
    /// is at least 0.8 and counts.
    /// </summary>
    private const double ThresholdIntersectionArea = 0.8;
    /// <summary>
    /// At least one named strategy must produce a positioned target before any vote is attempted.
    /// </summary>
    private const int MinStrategiesWithTargets = 1;

    /// <summary>
    /// Two entries count as equal when their rectangles are equal. GetBestIntersectedTarget uses
    /// this to drop identical rectangles reported by the same strategy, so one strategy cannot vote
    /// twice for one spot.
    /// </summary>
    private static readonly IEqualityComparer<TargetWithRectangle> s_rectangleComparer =
        Helpers.EqualityComparer<TargetWithRectangle>.Create((a, b) => a.Rectangle.Equals(b.Rectangle), a => a.Rectangle.GetHashCode());

    /// <summary>
    /// Collaborators are injected once and never reassigned. The class keeps no mutable state
    /// between calls, so each method works only from its arguments and the context it is given.
    /// </summary>
    private readonly IActivityFaultAnalyzer _activityFaultAnalyzer;
    private readonly IActivityFaultRecoveryRegistry _faultRecoveryRegistry;
    private readonly IDriverApplicationService _driverApplicationService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ITargetFindService _targetFindService;
    private readonly IActivityRecoveredTargetEnhancer _activityRecoveredTargetEnhancer;
    private readonly ITaggedLogger _logger;

    public ActivityRecoveryService(IActivityFaultAnalyzer faultAnalyzer,
                            IActivityFaultRecoveryRegistry recoveryRegistry,
                            IDriverApplicationService driverApplicationService,
                            IDriverAsyncService driverAsyncService,
                            ITargetFindService targetFindService,
                            IActivityRecoveredTargetEnhancer activityRecoveredTargetEnhancer,
                            ITaggedLoggerFactory loggerFactory)
    {
        _activityFaultAnalyzer = faultAnalyzer;
        _faultRecoveryRegistry = recoveryRegistry;
        _driverApplicationService = driverApplicationService;
        _driverAsyncService = driverAsyncService;
        _targetFindService = targetFindService;
        _activityRecoveredTargetEnhancer = activityRecoveredTargetEnhancer;
        _logger = loggerFactory.Create<ActivityRecoveryService>();
    }

    /// <summary>
    /// Only delegates to the analyzer; the result it returns is the input expected by GetException,
    /// RecoverAsync and GetRecoveryInfo.
    /// </summary>
    public Task<AnalysisResult> Analyze(ActivityRuntimeTargetContext context, bool collectImages, CollectDataSettings settings, CancellationToken token)
        => _activityFaultAnalyzer.CollectData(context, collectImages, settings, token);

    /// <summary>
    /// A missing analysis result yields no exception at all instead of reaching the analyzer.
    /// </summary>
    public UiAutomationException GetException(AnalysisResult analysisResult, RecoveryInfo recoveryInfo, CancellationToken token)
        => analysisResult is not null
            ? _activityFaultAnalyzer.GenerateException(analysisResult, recoveryInfo, token)
            : null;

    /// <summary>
    /// Flattens the detections of every analysis information. A null result becomes an empty list,
    /// which the private overload answers with null.
    /// </summary>
    public async Task<BestTargetDetection> GetBestTargetDetection(TargetAnchorableDto collectedDataFailedTarget, AnalysisResult result, ActivityRuntimeTargetContext context, CancellationToken token)
    {
        var allDetections = result?.AnalysisInformation.SelectMany(d => d.Detections).ToList() ?? new List<DetectionBase>();

        return await GetBestTargetDetection(collectedDataFailedTarget, allDetections, context, token);
    }

    /// <summary>
    /// Order matters here: external interference is handled before any alternative target is looked
    /// for. A full external recovery returns at once without a target. A null token is replaced
    /// with CancellationToken.None before any awaited call uses it.
    /// </summary>
    public async Task<RecoveryInfo> RecoverAsync(ActivityRuntimeTargetContext context, AnalysisResult result, BestTargetDetection bestTarget, CancellationToken? token)
    {
        if (result == null)
        {
            _logger.Info?.Write("No analysis result to recover from.");
            return null;
        }

        token ??= CancellationToken.None;

        var allDetections = result.AnalysisInformation.SelectMany(d => d.Detections).ToList();
        var recoveryResult = await TryHandleExternalInterference(context, result, allDetections, token.Value);

        RecoveryInfo recoveryInfo = null;

        // Partial external recovery is accepted only if at least one popup was handled. In that
        // case only the popup detections are recorded, and the method still goes on to look for an
        // alternative target.
        if (recoveryResult.HasTriedRecovery && !recoveryResult.RecoveredCompletely())
        {
            _logger.Info?.Write("Could not recover from external interference.");

            // If the handled detections include no popup, the whole recovery is abandoned and null
            // is returned, even when some other kind of detection was handled.
            if (!recoveryResult.AnyRecovered(db => db is PopupDetection))
            {
                _logger.Info?.Write("No popup detections have been handled.");
                return null;
            }

            _logger.Info?.Write("All popup detections have been handled.");

            var handledDetections = recoveryResult.GetHandledDetections()
                .Where(d => d is PopupDetection)
                .ToArray();

            recoveryInfo = new RecoveryInfo();
            recoveryInfo.SetRecoveredExternally(handledDetections, recoveryResult);
        }
        else if (recoveryResult.RecoveredCompletely())
        {
            var handledDetections = recoveryResult.GetHandledDetections().ToArray();
            _logger.Info?.Write($"All {handledDetections.Length} external interference have been handled.");

            recoveryInfo = new RecoveryInfo();
            recoveryInfo.SetRecoveredExternally(handledDetections, recoveryResult);

            return recoveryInfo;
        }

        // A best target passed in by the caller wins. Otherwise it is computed from the same
        // flattened detections, using the failed target recorded in the context.
        bestTarget ??= await GetBestTargetDetection(context.TargetInfo?.FailedTarget, allDetections, context, token.Value);

        if (bestTarget == null)
        {
            _logger.Info?.Write("No best target found.");
            return recoveryInfo;
        }

        // Skips a candidate whose node equals the runtime input node when a recovered node is
        // already set. In that case the popup-only info, or null, is returned instead.
        if (await HasRecoveredSameNode(context, bestTarget.Target.NodeX))
        {
            _logger.Info?.Write("Skipping best target due to same recovered target.");
            return recoveryInfo;
        }

        _logger.Info?.Write("Alternative target detection with methods " + string.Join(",", bestTarget.Detections.Select(d => d.InferMethod)) + " found.");

        // Created here only when no popup recovery already produced one.
        recoveryInfo ??= new RecoveryInfo();
        recoveryInfo.RecoveredTarget = bestTarget.ToRecoveredTarget();

        return recoveryInfo;
    }

    /// <summary>
    /// When the same interference was handled before, a fresh, empty RecoveryResult is returned and
    /// no handler runs.
    /// </summary>
    private async Task<RecoveryResult> TryHandleExternalInterference(ActivityRuntimeTargetContext context, AnalysisResult result, List<DetectionBase> allDetections, CancellationToken token)
    {
        var nonTargetDetections = allDetections.Where(d => d is NonTargetDetection).ToList();
        var recoveryResult = new RecoveryResult();

        if (HasHandledSameExternalInterference(context, nonTargetDetections))
            _logger.Info?.Write("Skipping external interferences because they were already handled.");
        else
            recoveryResult = await HandleNonTargetDetections(context, result, allDetections, token);
        return recoveryResult;
    }

    /// <summary>
    /// Needs both an earlier external recovery and earlier analysis results in the context,
    /// otherwise it returns false. It returns true when some new AppOverDetection has the same
    /// detection type as a previous detection whose Id appears among the last recoveries.
    /// </summary>
    private static bool HasHandledSameExternalInterference(ActivityRuntimeTargetContext context, IReadOnlyCollection<DetectionBase> newDetections)
    {
        var lastExternalInterferences = context.RecoveredExternally?.Recoveries;
        if (lastExternalInterferences is null or { Length: 0 })
            return false;

        // Previous detections are gathered from every analysis result already stored in the
        // context, not only the latest one.
        var previousDetections = context.AnalysisResult?.SelectMany(a => a.AnalysisInformation).SelectMany(a => a.Detections).ToList();
        if (previousDetections is null or {Count: 0})
            return false;

        // Any new interference is an app over, and it has same ID as previous AND WAS CLASSIFIED THE SAME
        return newDetections.Where(d => d is AppOverDetection)
            .Select(d => previousDetections
                .Any(pd => lastExternalInterferences.Any(r => r.DetectionId == pd.Id && d.GetType() == pd.GetType())))
            .Any(d => d);
    }

    /// <summary>
    /// Builds recovery info straight from the analysis without running any handler. Every AppOver
    /// and popup detection is marked as recovered externally, and a best target is picked among
    /// target detections that carry an inferred target. Returns null when neither kind exists.
    /// </summary>
    public async Task<RecoveryInfo> GetRecoveryInfo(ActivityRuntimeTargetContext context,
                                                    AnalysisResult analysisResult,
                                                    BestTargetDetection bestTarget,
                                                    CancellationToken token)
    {
        if (analysisResult == null)
            return null;

        var allDetections = analysisResult.AnalysisInformation.SelectMany(a => a.Detections).ToList();
        var externalDetections = allDetections
            .Where(d => d is AppOverDetection or PopupDetection)
            .ToList();
        var target = allDetections
            .OfType<TargetDetection>()
            .Where(td => td.InferredTarget is not null)
            .ToList();

        if (externalDetections.Count <= 0 && target.Count <= 0)
            return null;

        var recoveryInfo = new RecoveryInfo();

        if (externalDetections.Count > 0)
            recoveryInfo.SetRecoveredExternally(externalDetections);

        // With no usable target detection, the info carries only the external detections.
        if (target.Count <= 0)
            return recoveryInfo;

        // Only the filtered target detections are passed, so detections without an inferred target
        // cannot be chosen.
        bestTarget ??= await GetBestTargetDetection(context.TargetInfo?.FailedTarget, target, context, token);

        if (bestTarget != null)
            recoveryInfo.RecoveredTarget = bestTarget.ToRecoveredTarget();

        return recoveryInfo;
    }

    /// <summary>
    /// Returns the best detection together with the analysis results made for each accepted step.
    /// Both are empty or null when the context has no target.
    /// </summary>
    public async Task<(BestTargetDetection Best, IEnumerable<AnalysisResult> targetsAnalysisResult)> AnalyzeGetBestTargetDetectionExhaustive(
        ActivityRuntimeTargetContext context,
        AnalysisResult initialAnalysisResult,
        CancellationToken token)
    {
        if (context.TargetInfo?.Target is null)
            return (null, Array.Empty<AnalysisResult>());

        // The context is copied with deep copies of every target, because the loop below
        // overwrites the runtime target repeatedly and must not touch the caller's objects.
        // AncestryParentTarget keeps a reference to the caller's original target.
        context = context with
        {
            TargetInfo = context.TargetInfo with
            {
                Target = context.TargetInfo.Target.DeepCopy(),
                SecondaryTarget = context.TargetInfo.SecondaryTarget?.DeepCopy(),
                VerifyTarget = context.TargetInfo.VerifyTarget?.DeepCopy(),
                AncestryParentTarget = context.TargetInfo.Target,
                SkipOriginalTargetStrategy = true,
            },
        };

        var runtimeTargetInfo = context.TargetInfo;

        foreach (var target in runtimeTargetInfo.Target.GetTargetAndAnchors())
        {
            _logger.Debug?.Write("Original target: " + target.GetDebugName() + $" | Position: {target.DesignTimeRectangle}");
        }

        // A normal attempt comes first. Splitting is only tried when it finds no inferred target
        // and the target has anchors to split off.
        var bestTargetDetection = await GetBestTargetDetection(context.TargetInfo?.FailedTarget, initialAnalysisResult, context, token);
        var allBestTargetDetections = new List<BestTargetDetection>();

        if (bestTargetDetection?.Target?.InferredTarget != null || runtimeTargetInfo.Target is null || !runtimeTargetInfo.Target.HasAnchors())
            return (bestTargetDetection, Array.Empty<AnalysisResult>());

        // Holds the combination accepted so far; each successful step replaces it with the rebuilt
        // target.
        ITargetAnchorable originalTarget = runtimeTargetInfo.Target.DeepCopy();

        // Iterates over a separate copy, so replacing originalTarget during the loop does not
        // change the elements being visited.
        var anchorsAndTarget = originalTarget.DeepCopy().GetTargetAndAnchors().ToList();
        var recoveredAnchors = new List<ITarget>();
        var targetsAnalysisResult = new List<AnalysisResult>();

        foreach (var targetAnchorable in anchorsAndTarget)
        {
            _logger.Debug?.Write("Analyzing individually " + targetAnchorable.GetDebugName());

            // Resets the runtime target to the accepted combination, then overwrites it with the
            // single element under test. The element is detached from its owner only for the copy
            // and reattached afterwards. Anchors are then cleared so the analysis sees that
            // element alone.
            originalTarget.DeepCopyTo(runtimeTargetInfo.Target);
            var owner = targetAnchorable.OwnerTarget;
            targetAnchorable.OwnerTarget = null;
            targetAnchorable.DeepCopyTo(runtimeTargetInfo.Target);
            targetAnchorable.OwnerTarget = owner;
            (runtimeTargetInfo.Target as TargetAnchorable).Anchors = null;

            _logger.Debug?.Write($"Before bestTarget: {runtimeTargetInfo.Target.GetDebugName()} | Position: {runtimeTargetInfo.Target.DesignTimeRectangle}");
            // On success this also appends a step result to targetsAnalysisResult, which
            // CreateAnalysisWithBestDetection later relies on being non-empty.
            var currentBestTargetDetection = await GetBestTargetAndEnhanceAnalysis(context, initialAnalysisResult, targetsAnalysisResult, token);

            if (currentBestTargetDetection?.Target is null
                || currentBestTargetDetection.Target.InferredTarget is null
                || currentBestTargetDetection.Target.NodeX is null)
            {
                _logger.Debug?.Write("No best target for " + targetAnchorable.GetDebugName());

                // If the target element itself cannot be recovered, the whole loop stops; a
                // failing anchor is only skipped.
                if (targetAnchorable.IsTarget())
                    break;

                continue;
            }

            allBestTargetDetections.Add(currentBestTargetDetection);

            // The rebuilt target starts from a copy of the accepted combination. An anchor becomes
            // a new Target owned by that copy, while the target element becomes a new
            // TargetAnchorable that replaces the combination.
            ITargetAnchorable targetWithAnchorable = originalTarget.DeepCopy();
            ITarget recoverTargetAnchorable = targetAnchorable.IsAnchor()
                ? new Target() { OwnerTarget = targetWithAnchorable }
                : new TargetAnchorable();
            currentBestTargetDetection.Target.InferredTarget
                .DeepCopyTo(recoverTargetAnchorable);

            _logger.Debug?.Write($"After bestTarget: {recoverTargetAnchorable.GetDebugName()} | Position: {recoverTargetAnchorable.DesignTimeRectangle}");

            if (targetAnchorable.IsAnchor())
            {
                // An anchor is kept only if its position differs from the target and from every
                // anchor already recovered. The copy then receives the whole list of recovered
                // anchors.
                if (!targetWithAnchorable.IsEqualByPosition(currentBestTargetDetection.Target.InferredTarget) && !recoveredAnchors.Any(a => a.IsEqualByPosition(currentBestTargetDetection.Target.InferredTarget)))
                {
                    recoveredAnchors.Add(recoverTargetAnchorable);
                    (targetWithAnchorable as TargetAnchorable).Anchors = recoveredAnchors.Cast<Target>().ToList();
                }
                else
                {
                    _logger.Debug?.Write("Skipping duplicated recovered anchor");
                    continue;
                }

                foreach (var target in targetWithAnchorable.GetTargetAndAnchors())
                {
                    _logger.Debug?.Write("Before search: " + target.GetDebugName() + $" | Position: {target.DesignTimeRectangle}");
                }

                // The new combination is checked with a live search before it is accepted.
                var searchResult = await SearchTarget(context.ApplicationRuntimeData, targetWithAnchorable, token);

                // The search must return exactly as many anchors as were recovered so far.
                // Otherwise the anchor just added is rolled back and originalTarget stays
                // unchanged.
                if (!ResultHasSameAnchors(searchResult, targetWithAnchorable, recoveredAnchors.Count))
                {
                    // Remove the last anchor added to recoveredAnchors
                    recoveredAnchors.RemoveAt(recoveredAnchors.Count - 1);
                    continue;
                }

                foreach (var target in searchResult.GetMatchedTargetAndAnchors())
                {
                    _logger.Debug?.Write("After search: " + target.Target?.GetDebugName() + $" | Position: {target.Target?.DesignTimeRectangle}");
                }

                // Use the new search result + anchors to create a better best target than the one provided at analyze time
                var bestTargetAndAnalysis = await CreateBestTargetDetectionFromResult(context, searchResult, targetWithAnchorable, allBestTargetDetections, targetsAnalysisResult, token);

                if (!bestTargetAndAnalysis.HasValue)
                {
                    _logger.Debug?.Write("No best target detection found");
                    recoveredAnchors.RemoveAt(recoveredAnchors.Count - 1);
                    continue;
                }

                currentBestTargetDetection = bestTargetAndAnalysis.Value.Item1;
                targetsAnalysisResult.Add(bestTargetAndAnalysis.Value.Item2);
                allBestTargetDetections.Add(bestTargetAndAnalysis.Value.Item1);
            }
            else
            {
                // For the target element, the recovered element replaces the accumulated
                // combination as a whole.
                targetWithAnchorable = recoverTargetAnchorable as ITargetAnchorable;
            }

            _logger.Debug?.Write($"Found best target anchorable for {targetWithAnchorable.GetDebugName()} with {targetWithAnchorable.AnchorCount} anchors");
            // The accepted combination becomes the base for the next element, and its detection
            // becomes the current answer.
            originalTarget = targetWithAnchorable;
            bestTargetDetection = currentBestTargetDetection;
        }

        // Step results are built without images, so the initial screenshots are attached to the
        // last one only.
        if (bestTargetDetection != null && targetsAnalysisResult.Count > 0)
        {
            targetsAnalysisResult.Last().Images = initialAnalysisResult.Images;
        }

        return (bestTargetDetection, targetsAnalysisResult);
    }

    /// <summary>
    /// Makes a TargetDetection from the search result. Parent, infer method and the decision to
    /// compute Matches are borrowed from an earlier step's detection: the last one without a
    /// high-confidence infer method, or else the last one with it. One of the two always exists
    /// because the caller adds a detection before calling.
    /// </summary>
    private async Task<(BestTargetDetection, AnalysisResult)?> CreateBestTargetDetectionFromResult(
        ActivityRuntimeTargetContext context,
        ISearchResult searchResult,
        ITargetAnchorable newTargetAnchorable,
        IList<BestTargetDetection> allBestTargetDetections,
        IList<AnalysisResult> targetsAnalysisResult,
        CancellationToken token)
    {
        var bestTargetWithoutBetterInferMethod = allBestTargetDetections.LastOrDefault(d => !d.Target.HasHighConfidenceInferMethod());

        bestTargetWithoutBetterInferMethod ??= allBestTargetDetections.Last(d => d.Target.HasHighConfidenceInferMethod());

        var bestTargetWithBetterInferMethod = bestTargetWithoutBetterInferMethod;

        var targetsForAlternativeSearch = new List<DetectionBase>();
        var targetDetection = new TargetDetection
        {
            SearchResult = searchResult,
            NodeX = searchResult.Target.UiNode,
            InferredTarget = newTargetAnchorable,
            Parent = bestTargetWithBetterInferMethod.Target.Parent,
            InferMethod = bestTargetWithBetterInferMethod.Target.InferMethod,
            AnchorsNodes = searchResult.Anchors?.Select(a => a.UiNode).ToArray(),
            Matches = bestTargetWithBetterInferMethod.Target.Matches?.Target is not null
                ? await searchResult.ToTargetSearchResultDtoAsync(_driverAsyncService)
                : null
        };

        targetsForAlternativeSearch.Add(targetDetection);

        // With a single candidate, GetBestTargetDetection either accepts it by its infer method
        // or, after positioning, votes with one strategy. That vote gives (0 + 1) / 1 = 1, above
        // 0.5, so only a missing position, an empty strategy name or a computer-vision method can
        // reject it.
        var targetBestDetection = await GetBestTargetDetection(context.TargetInfo?.FailedTarget, targetsForAlternativeSearch, context, token);

        if (targetBestDetection is null)
            return null;

        var targetAnalysisResult = CreateAnalysisWithBestDetection(targetsAnalysisResult, targetBestDetection.Target, bestTargetWithBetterInferMethod.Target);

        return (targetBestDetection, targetAnalysisResult);
    }

    /// <summary>
    /// Derives a step result from the last one in the list, keeping only the information entry
    /// whose Id is the borrowed detection's parent and that contains it. That entry is replaced by
    /// one holding just the new detection. The matching analyzer statistics are kept with zero
    /// elapsed time, and the result gets a new Id and no images. First throws if no such entry or
    /// statistics exist.
    /// </summary>
    private static AnalysisResult CreateAnalysisWithBestDetection(IList<AnalysisResult> targetsAnalysisResult, TargetDetection bestTargetDetection, TargetDetection bestTargetWithBetterInferMethod)
    {
        // we know that the parent of the best target detection is the same as the parent of the target detection we want to add
        // using only the original inferred target for the floating-back'd (false) parent, because this is the one considered to create the target detection
        var data = targetsAnalysisResult.Last();
        var lastAnalysisInformation = data.AnalysisInformation
            .First(a => a.Id == bestTargetWithBetterInferMethod.Parent.Id && a.Detections.Any(d => d.Id == bestTargetWithBetterInferMethod.Id));

        lastAnalysisInformation = new AnalysisInformation(lastAnalysisInformation.SourceStrategy) { Detections = new List<DetectionBase> { bestTargetDetection } };

        var lastAnalysisInformationDuration = data.AnalyzersStatistics.First(a => a.Name == lastAnalysisInformation.SourceStrategyName) with { ElapsedMilliseconds = 0 };

        return data with
        {
            Id = Guid.NewGuid().ToString(),
            Images = Array.Empty<CollectedImage>(),
            AnalysisInformation = new List<AnalysisInformation> { lastAnalysisInformation },
            AnalyzersStatistics = new List<FaultAnalyzerRun> { lastAnalysisInformationDuration }
        };
    }

    /// <summary>
    /// Timeout 0 makes the search a single immediate attempt. Anchor search is required only when
    /// the target has anchors. A failure is logged and returned as null, which ResultHasSameAnchors
    /// rejects.
    /// </summary>
    private async Task<ISearchResult> SearchTarget(IApplicationCardRuntimeData appRuntimeData, ITargetAnchorable target, CancellationToken token)
    {
        if (appRuntimeData == null || target == null)
            return null;

        var request = new TargetFindRequest
        {
            Target = target,
            Timeout = 0,
            IsAnchorSearchRequired = target.GetAnchors().Any(),
            WaitPrimaryUntilTimeout = false,
            ApplicationRuntimeData = appRuntimeData,
            EnableMinimizedWindows = true,
            LogSelectorClosestMatches = false,
        };

        try
        {
            return await _targetFindService.FindAsync(request, token);
        }
        catch (Exception exception)
        {
            _logger.Error?.Write($"Search target failed: {exception}");

            return null;
        }
    }

    /// <summary>
    /// True only when the search found both a node and a target and the found target has exactly
    /// noOfAnchors anchors. For example, two recovered anchors but one matched anchor gives false.
    /// targetAnchorable is used only for logging.
    /// </summary>
    private bool ResultHasSameAnchors(ISearchResult searchResult, ITargetAnchorable targetAnchorable, int noOfAnchors)
    {
        var bestTargetAnchorable = searchResult?.Target;

        if (bestTargetAnchorable?.UiNode == null || bestTargetAnchorable?.Target == null)
        {
            _logger.Debug?.Write("No best target anchorable for " + targetAnchorable.GetDebugName());
            return false;
        }

        var bestAnchors = searchResult.Target.Target.GetAnchors().Count();
        if (bestAnchors != noOfAnchors)
        {
            _logger.Debug?.Write($"Best target anchorable has different anchors ({bestAnchors} != {noOfAnchors})");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies the initial analysis without its TargetDetections, under a new Id and without images,
    /// so the collector gathers fresh alternatives for the current single-element target. Keeping
    /// the non-target detections and statistics lets the Skip calls below drop them by count.
    /// </summary>
    private async Task<BestTargetDetection> GetBestTargetAndEnhanceAnalysis(ActivityRuntimeTargetContext context, AnalysisResult analysisResult, List<AnalysisResult> targetsAnalysisResult, CancellationToken token)
    {
        var analysisToTest = analysisResult with
        {
            Id = Guid.NewGuid().ToString(),
            Images = Array.Empty<CollectedImage>(),
            AnalysisInformation = analysisResult.AnalysisInformation
                .Select(ai =>
                    new AnalysisInformation(ai.SourceStrategy)
                    {
                        Id = ai.Id,
                        Detections = new List<DetectionBase>(ai.Detections.Where(d => d is not TargetDetection))
                    })
                .ToList(),
            AnalyzersStatistics = new List<FaultAnalyzerRun>(analysisResult.AnalyzersStatistics),
        };
        var targetAnalysisResult = await _activityFaultAnalyzer.CollectAlternativeTargetsData(context, analysisToTest, CollectDataSettings.DefaultFaultSettings, token);

        var bestTargetDetection = await GetBestTargetDetection(context.TargetInfo?.FailedTarget, targetAnalysisResult, context, token);

        if (bestTargetDetection?.Target?.InferredTarget == null)
            return null;

        // Only entries beyond the original counts are kept. For example, three original
        // information entries and five returned keep the last two. The step is recorded only when
        // an inferred target was found.
        targetsAnalysisResult.Add(targetAnalysisResult with
        {
            AnalysisInformation = targetAnalysisResult.AnalysisInformation.Skip(analysisResult.AnalysisInformation.Count).ToList(),
            AnalyzersStatistics = targetAnalysisResult.AnalyzersStatistics.Skip(analysisResult.AnalyzersStatistics.Count).ToList()
        });

        return bestTargetDetection;
    }

    /// <summary>
    /// False when the context has no runtime input node or no recovered node. Otherwise the driver
    /// decides whether the input node and the candidate node are equal.
    /// </summary>
    private async Task<bool> HasRecoveredSameNode(ActivityRuntimeTargetContext context, IUiNodeX bestTargetNodeX)
    {
        bool isSameNode = context.TargetInfo?.RuntimeInputNode is { } inputNode
                       && context.TargetInfo?.RecoveredTargetNode is not null
                       && await _driverAsyncService.AreEqualAsync(inputNode, bestTargetNodeX);

        return isSameNode;
    }

    /// <summary>
    /// Chooses in a fixed order. The first detection with method None or SelectorMatch wins, then
    /// the first Responsive one. A list made only of computer-vision detections gives null.
    /// Otherwise the candidates are positioned on screen and voted on.
    /// </summary>
    private async Task<BestTargetDetection> GetBestTargetDetection(TargetAnchorableDto failedTarget,
                                                                   IEnumerable<DetectionBase> allDetections,
                                                                   ActivityRuntimeTargetContext context,
                                                                   CancellationToken token)
    {
        var targetDetections = allDetections.OfType<TargetDetection>().ToList();

        if (!targetDetections.Any())
        {
            _logger.Debug?.Write("No target detections found");
            return null;
        }

        var originalTargetDetection = targetDetections.FirstOrDefault(t => t.InferMethod is NewTargetInferMethod.None or NewTargetInferMethod.SelectorMatch);

        if (originalTargetDetection != null)
        {
            _logger.Debug?.Write($"Got original target with method {originalTargetDetection.InferMethod}");
            return new BestTargetDetection(originalTargetDetection);
        }

        var responsiveTargetDetection = targetDetections.FirstOrDefault(t => t.InferMethod == NewTargetInferMethod.Responsive);

        if (responsiveTargetDetection != null)
        {
            _logger.Debug?.Write("Got responsive target");
            return new BestTargetDetection(responsiveTargetDetection);
        }

        if (AreAll(targetDetections, NewTargetInferMethod.ComputerVision))
        {
            // For computer vision, don't try to estimate with position
            _logger.Debug?.Write("No alternative targets, found only CV detections");
            return null;
        }

        var targetsWithPosition = await GetTargetsWithPosition(targetDetections, token);

        if (!targetsWithPosition.Any())
        {
            _logger.Debug?.Write("No alternative targets with position found");
            return null;
        }

        var bestIntersectedTarget = GetBestIntersectedTarget(targetsWithPosition);

        if (bestIntersectedTarget is null)
        {
            _logger.Debug?.Write("No best intersected target");
            return null;
        }

        // Enhancement of the chosen target with regex and variable options is best effort. A
        // failure is logged and the chosen detection is still returned.
        try
        {
            await _activityRecoveredTargetEnhancer.EnhanceTarget(new ActivityRecoveredTargetEnhancerRequest
            {
                Options = TargetEnhancerOptions.Regex | TargetEnhancerOptions.Variable,
                ActivityVariables = context.ActivityVariables,
                FailedTarget = context.FailedTargetAnchorable,
                MatchedTarget = bestIntersectedTarget.Target,
                ApplicationRuntimeData = context.ApplicationRuntimeData
            }, token);
        }
        catch (Exception exception)
        {
            _logger.Error?.Write($"Cannot enhance target : {exception}");
        }

        return bestIntersectedTarget;
    }

    /// <summary>
    /// Entries with no strategy name are dropped and identical rectangles within one strategy are
    /// merged. Each remaining target then collects votes from targets of other strategies. A vote
    /// counts when the overlap covers at least 80% of the voted-for target's own area, so votes are
    /// not symmetric. An empty list gives zero strategies and null.
    /// </summary>
    private BestTargetDetection GetBestIntersectedTarget(IList<TargetWithRectangle> targetsWithPosition)
    {
        // filter now
        var distinctTargets = targetsWithPosition
            .GroupBy(t => t.Target?.Parent?.SourceStrategyName)
            .Where(g => g.Any() && !g.Key.IsNullOrWhiteSpace())
            .SelectMany(g => g.Distinct(s_rectangleComparer))
            .Select(t => new TargetRectangleIntersection(t.Target, t.Rectangle))
            .ToList();

        var allStrategies = distinctTargets
            .GroupBy(a => a.Target?.Parent?.SourceStrategyName)
            .Count(g => g.Any());

        if (allStrategies < MinStrategiesWithTargets)
        {
            _logger.Info?.Write($"Not enough strategies to pick a best target: {allStrategies}");
            return null;
        }

        // we compare every rectangle from a strategy to every other, from every other strategy
        // there should be zero intersection between two from the same strategy
        for (int i = 0; i < distinctTargets.Count; i++)
        {
            for (int j = 0; j < distinctTargets.Count; j++)
            {
                if (i == j || SameStrategyTargets(distinctTargets[i].Target, distinctTargets[j].Target))
                    continue;

                var intersectionArea = distinctTargets[i].Rectangle.IntersectionArea(distinctTargets[j].Rectangle);

                if (intersectionArea / distinctTargets[i].Rectangle.Area() < ThresholdIntersectionArea)
                {
                    _logger.Debug?.Write($"Intersection area {intersectionArea / distinctTargets[i].Rectangle.Area()} is less than threshold {ThresholdIntersectionArea} for target {distinctTargets[i].Target.InferMethod} ({distinctTargets[i].Rectangle}) and {distinctTargets[j].Target.InferMethod} ({distinctTargets[j].Rectangle})");
                    continue;
                }

                _logger.Debug?.Write($"Adding intersection area {intersectionArea / distinctTargets[i].Rectangle.Area()} for target {distinctTargets[i].Target.InferMethod} ({distinctTargets[i].Rectangle}) and {distinctTargets[j].Target.InferMethod} ({distinctTargets[j].Rectangle})");
                distinctTargets[i].AddIntersection(intersectionArea, distinctTargets[j].Target);
            }
        }

        // The entry with the most votes wins; on ties MaxBy keeps the first one met.
        var bestTargetDetectionWithIntersections = distinctTargets.MaxBy(p => p.NoOfIntersections);

        // The winner plus itself must exceed half the strategies. For example, one vote among
        // three strategies gives 2/3 and passes, while one vote among four gives 2/4 = 0.5 and
        // fails. Several targets of one other strategy can each vote, so the count is not capped
        // by the number of strategies.
        if (((bestTargetDetectionWithIntersections?.NoOfIntersections ?? 0) + 1d) / allStrategies <= 0.5)
        {
            _logger.Info?.Write("Best match doesn't have more than 50% of votes");
            return null;
        }

        // The ranked listing is built only when debug logging is enabled.
        if (_logger.Debug is not null)
        {
            foreach (var rectangle in distinctTargets
                .Where(r => r.NoOfIntersections > 0)
                .OrderByDescending(r => r.NoOfIntersections)
                .ThenByDescending(r => r.TotalIntersectionArea)
                .ToList())
            {
                _logger.Debug?.Write($"Rectangle {rectangle.Rectangle} from method {rectangle.Target.InferMethod} has {rectangle.NoOfIntersections} intersections and total area {rectangle.TotalIntersectionArea}");
            }
        }

        return bestTargetDetectionWithIntersections is not null
            ? new BestTargetDetection(bestTargetDetectionWithIntersections.Target,
                                      bestTargetDetectionWithIntersections.DetectionList)
            : null;
    }
    /// <summary>
    /// Null strategy names compare as empty strings.
    /// </summary>
    private static bool SameStrategyTargets(TargetDetection firstTargetDetection, TargetDetection secondTargetDetection)
        => (firstTargetDetection.Parent?.SourceStrategyName ?? string.Empty)
            .Equals(secondTargetDetection.Parent?.SourceStrategyName ?? string.Empty);

    /// <summary>
    /// Positions are read one target at a time. Targets the driver cannot position are left out
    /// instead of failing the whole call.
    /// </summary>
    private async Task<IList<TargetWithRectangle>> GetTargetsWithPosition(List<TargetDetection> targetDetections, CancellationToken token)
    {
        var targetsWithPositions = new List<TargetWithRectangle>();

        foreach (var target in targetDetections)
        {
            var position = await _driverAsyncService.GetPositionAsync(target.NodeX, token);

            if (position is null)
            {
                _logger.Debug?.Write($"Could not get position for target identified by method {target.InferMethod}");
                continue;
            }

            targetsWithPositions.Add(new TargetWithRectangle(target, position.Value));
        }

        return targetsWithPositions;
    }

    /// <summary>
    /// Handlers run in registry order, and each sees only detections that no earlier handler has
    /// handled. The state map records which handler type handled each detection. An exception from
    /// one handler is logged and the next handler still runs.
    /// </summary>
    private async Task<RecoveryResult> HandleNonTargetDetections(ActivityRuntimeTargetContext context, AnalysisResult analysisResult, List<DetectionBase> allDetections, CancellationToken token)
    {
        var nonTargetDetections = allDetections.Where(d => d is NonTargetDetection).ToList();
        var result = new RecoveryResult(nonTargetDetections);
        var detectionsState = new Dictionary<DetectionBase, string>();
        foreach (var handler in _faultRecoveryRegistry.GetFaultRecoveryHandlers())
        {
            try
            {
                nonTargetDetections = nonTargetDetections.Where(ntd => detectionsState.All(kvp => kvp.Key != ntd)).ToList();
                if (!await handler.CanRecover(context, nonTargetDetections))
                    continue;

                var recoveryResult = await handler.RecoverAsync(context, nonTargetDetections, token);
                foreach (var handledDetection in recoveryResult.GetHandledDetections())
                {
                    detectionsState[handledDetection] = handler.GetType().Name;
                    result.UpdateRecovery(handledDetection, true, recoveryResult.GetRecoverType(handledDetection));
                }
            }
            catch (Exception exception)
            {
                _logger?.Debug?.Write($"Error handling detection with {handler.GetType().Name}. {exception}");
            }
        }

        // The analysis result gets a screenshot only when at least one detection was recovered.
        if (result.AnyRecovered())
            await AddAppScreenshotAfterRecoveryAsync(context, analysisResult);

        return result;
    }

    /// <summary>
    /// Mutates analysisResult.Images: existing images are kept first, then the main window image is
    /// appended and tagged as taken after recovery. Nothing happens without a target app node.
    /// </summary>
    private async Task AddAppScreenshotAfterRecoveryAsync(ActivityRuntimeTargetContext context, AnalysisResult analysisResult)
    {
        if (context.TargetAppNode is not { } appNode)
            return;

        var images = new List<CollectedImage>();
        if (analysisResult.Images is { Length: > 0 })
            images.AddRange(analysisResult.Images);

        var collectedImage = new CollectedImage();
        collectedImage.Content = await _driverApplicationService.GetWindowImageAsync(appNode);
        collectedImage.Name = "Main window after recovery";
        collectedImage.IsApplication = true;
        collectedImage.CollectTime = CollectTime.AfterRecovery;
        images.Add(collectedImage);

        analysisResult.Images = images.ToArray();
    }

    /// <summary>
    /// False for null. For an empty list All returns true, but the only caller has already ruled
    /// out an empty list.
    /// </summary>
    private bool AreAll(IList<TargetDetection> targetDetections, NewTargetInferMethod targetInferMethod)
    {
        if (targetDetections == null)
            return false;

        return targetDetections.All(td => td.InferMethod == targetInferMethod);
    }

    /// <summary>
    /// False for null, otherwise true when any detection used the given infer method.
    /// </summary>
    private bool AreAny(IList<TargetDetection> targetDetections, NewTargetInferMethod targetInferMethod)
    {
        if (targetDetections == null)
            return false;

        return targetDetections.Any(td => td.InferMethod == targetInferMethod);
    }

    /// <summary>
    /// Pairs a target detection with the screen rectangle the driver reported for its node.
    /// </summary>
    private class TargetWithRectangle
    {
        public TargetDetection Target { get; }
        public Rectangle Rectangle { get; }

        public TargetWithRectangle(TargetDetection target, Rectangle rectangle)
        {
            Target = target;
            Rectangle = rectangle;
        }
    }

    /// <summary>
    /// Accumulates the votes a target receives in GetBestIntersectedTarget. DetectionList starts
    /// with the target's own detection, and every voting detection is appended, forming the
    /// agreeing set handed to BestTargetDetection.
    /// </summary>
    private class TargetRectangleIntersection : TargetWithRectangle
    {
        public int NoOfIntersections
        {
            get;
            private set;
        }

        public double TotalIntersectionArea
        {
            get;
            private set;
        }

        public IList<TargetDetection> DetectionList
        {
            get;
        }

        public TargetRectangleIntersection(TargetDetection target,
                                           Rectangle rectangle)
            : base(target, rectangle)
        {
            NoOfIntersections = 0;
            TotalIntersectionArea = 0;
            DetectionList = new List<TargetDetection>
            {
                target
            };
        }

        /// <summary>
        /// Non-positive overlaps add nothing, so neither the count nor the total area can decrease.
        /// </summary>
        public void AddIntersection(double intersectionArea, TargetDetection intersectingTarget)
        {
            if (intersectionArea <= 0)
                return;

            NoOfIntersections++;
            TotalIntersectionArea += intersectionArea;
            DetectionList.Add(intersectingTarget);
        }
    }
}
