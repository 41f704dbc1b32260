/*
 * Base for strategies that look for an alternative UI element after a target search failed, and
 * that turn what they find into target detections. AnalyzeAsync runs a chain of gates, and
 * CanAnalyze loads the strategy's config of type T into the shared Config field. The subclass's
 * DoAnalyzeAsync then produces the analysis, which AugmentTargetDetections post-processes. That
 * step builds inferred targets and anchors for detections that have a node, copies visibility from
 * the failed target, and records the GUIDs of the original target or anchors the failed search did
 * not locate. Config is replaced on each AnalyzeAsync call before DoAnalyzeAsync runs, so the
 * subclass sees the config loaded by that same call.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;

using UiPath.Shared.Anchor2.ElementMatches;

/// <summary>
/// T is the strategy's config type; the parameterless constructor supplies a default instance until
/// the first analysis loads the real one.
/// </summary>
internal abstract class FindAlternativeTarget<T> : IFaultAnalyzerAlternativeTarget where T : A4RStrategyBaseConfig, new()
{
    protected readonly IDriverAsyncService DriverAsyncService;

    protected readonly IRuntimeAnalyzerConfigService ConfigService;

    protected readonly ISelectionSessionData SelectionSessionData;

    protected readonly ISelectorService SelectorService;

    /// <summary>
    /// Starts as a default T and is overwritten by CanAnalyze with the strategy config read from
    /// the AI robot configuration on every AnalyzeAsync call.
    /// </summary>
    protected T Config = new T();

    protected ITaggedLogger Logger { get; }

    protected FindAlternativeTarget(IDriverAsyncService driverAsyncService, ISelectionSessionData selectionSessionData, 
        ISelectorService selectorService, IRuntimeAnalyzerConfigService configService, ITaggedLogger logger)
    {
        DriverAsyncService = driverAsyncService;
        SelectionSessionData = selectionSessionData;
        SelectorService = selectorService;
        ConfigService = configService;
        Logger = logger;
    }

    /// <summary>
    /// Returns null without analyzing when there is no target, when alternative-target collection
    /// is off in the settings, or when CanAnalyze declines; otherwise the gates run in that order,
    /// so the config is loaded only once the cheap checks pass.
    /// </summary>
    public async Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token)
    {
        if (runtimeData.TargetInfo?.Target == null)
        {
            return null;
        }

        if (!settings.CollectAlternativeTargets)
        {
            return null;
        }

        // CanAnalyze must come before DoAnalyzeAsync because it is where Config gets refreshed.
        if (!await CanAnalyze(runtimeData))
        {
            return null;
        }

        AnalysisInformation analysis = await DoAnalyzeAsync(runtimeData, token);
        // Augmentation runs even if the subclass returned null, since every helper treats a null
        // analysis as having no detections.
        await AugmentTargetDetections(runtimeData, analysis, token);
        AfterAnalyze(runtimeData);
        return analysis;
    }

    /// <summary>
    /// Default produces no exception; strategies that can build one from their detections override
    /// this.
    /// </summary>
    public virtual UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detectionBase, Exception initialException,CancellationToken token)
    {
        return null;
    }

    protected abstract Task<AnalysisInformation> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CancellationToken token);

    /// <summary>
    /// Returns the parts of the original target (the target itself and its anchors) that the failed
    /// search did not match where the recovered search found them. Returns an empty sequence when
    /// any input is null.
    /// </summary>
    public IEnumerable<ITarget> GetFailedTargetAndAnchors(ITarget? originalTarget, ISearchResult? failedResult, ISearchResult? recoveredSearchResult)
    {
        if (originalTarget == null ||
            failedResult == null ||
            recoveredSearchResult == null)
        {
            return Enumerable.Empty<ITarget>();
        }

        if (failedResult.Target == null && recoveredSearchResult.Target != null)
        {
            // This can happen as the AI ActivityException.Result is constructed from graph.root.target and
            // might not the correct hit index
            return Enumerable.Empty<ITarget>();
        }
        // Each entry pairs a target or anchor with the region it matched and the search step that
        // produced the match.
        IReadOnlyCollection<TargetElementMatch<ITarget, TargetSearchSteps>>? failedResultMatches = failedResult.SearchStepMatches;
        if (failedResultMatches.IsNullOrEmpty())
        {
            // This should not happen
            return originalTarget.GetTargetAndAnchors();
        }

        var targetAnchors = new List<ITarget>();
        // The original target counts as failed unless the failed search matched it at a region
        // similar to the recovered target's region.
        if (failedResultMatches.FirstOrDefault(m => m.Target == originalTarget && m.Region.IsSimilar(recoveredSearchResult.Target.ElementMatch.Region)) == null)
        {
            targetAnchors.Add(originalTarget!);
        }

        var recoveredTargets = recoveredSearchResult.GetMatchedTargetAndAnchors();

        // An anchor with no match in the failed search is failed outright. Otherwise it is kept
        // only if one of its failed matches lies at a region similar to a recovered target or
        // anchor, or if the geometry check accepts it.
        foreach (ITarget anchor in originalTarget!.GetAnchors())
        {
            var failedMatchedAnchors = failedResultMatches.Where(m => m.Target == anchor).ToList();

            if (!failedMatchedAnchors.Any())
            {
                targetAnchors.Add(anchor);
                continue;
            }

            var failedBest = failedMatchedAnchors.Select(m => recoveredTargets.FirstOrDefault(r => r.ElementMatch.Region.IsSimilar(m.Region)))
                .FirstOrDefault(m => m != null);
            // Example: an anchor matched at region A in the failed search while the recovered
            // search found its elements elsewhere. It is still not reported if MatchesGeometry
            // finds a valid layout of the recovered target plus that anchor's failed matches.
            if (failedBest == null && !MatchesGeometry(recoveredSearchResult, failedMatchedAnchors))
            {
                targetAnchors.Add(anchor);
            }
        }
        return targetAnchors;
    }

    /// <summary>
    /// Applies the fuzzy selector to the target and to each of its anchors individually.
    /// </summary>
    protected void AddFuzzySelectorToOriginalTarget(ITargetAnchorable target)
    {
        foreach (ITarget item in target.GetTargetAndAnchors())
        {
            AddFuzzySelectorToOriginalTarget(item);
        }
    }

    /// <summary>
    /// Acts only on items that use the Selector step and lack FuzzySelector. The fuzzy text is
    /// assigned before the emptiness check, so an empty conversion still overwrites
    /// FuzzyPartialSelector while leaving the step disabled.
    /// </summary>
    private void AddFuzzySelectorToOriginalTarget(ITarget target)
    {
        if (target.IsEnabled(TargetSearchSteps.FuzzySelector))
        {
            return;
        }

        if (!target.IsEnabled(TargetSearchSteps.Selector))
        {
            return;
        }

        target.FuzzyPartialSelector = SelectorService.ToFuzzySelector(target.PartialSelector)?.AsText;
        if (target.FuzzyPartialSelector.IsNullOrEmpty())
        {
            return;
        }

        target.Enable(TargetSearchSteps.FuzzySelector);
        if (target.IsAnchor())
        {
            Logger.Debug?.Write("Added fuzzy selector to original anchor");
        }
        else
        {
            Logger.Debug?.Write("Added fuzzy selector to original target");
        }
    }

    protected virtual void BeforeAnalyze(ActivityRuntimeTargetContext runtimeData)
    {
        Logger.Debug?.Write("Before analyze");
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    protected virtual void AfterAnalyze(ActivityRuntimeTargetContext runtimeData)
    {
        Logger.Debug?.Write("After analyze");
    }

    /// <summary>
    /// By default a strategy does not analyze when the original element is still valid; overriding
    /// this to true allows it for NodeAmbiguousException failures.
    /// </summary>
    protected virtual bool IsValidForNodeAmbiguous()
    {
        return false;
    }

    /// <summary>
    /// When true, CanAnalyze rejects contexts without a TargetAppNode.
    /// </summary>
    protected virtual bool RequiresTargetApp => true;

    /// <summary>
    /// A target qualifies only if it searches by selector or fuzzy selector.
    /// </summary>
    protected virtual bool IsValidTargetForAnalysis(ITargetAnchorable target)
    {
        if (target == null)
        {
            return false;
        }

        return target.SearchSteps.HasFlag(TargetSearchSteps.FuzzySelector) || target.SearchSteps.HasFlag(TargetSearchSteps.Selector);
    }

    /// <summary>
    /// Decides in order: config disabled, then missing app node, then recovered target (accept),
    /// then whether the original search result still points at a live element.
    /// </summary>
    private async Task<bool> CanAnalyze(ActivityRuntimeTargetContext runtimeData)
    {
        var aiRobotConfiguration = await ConfigService.GetAIRobotConfig();
        Config = aiRobotConfiguration.GetStrategyConfig<T>();

        if (Config.Enabled == false)
        {
            Logger.Debug?.Write($"Strategy config {nameof(T)} is disabled");
            return false;
        }

        if (runtimeData.TargetAppNode == null && RequiresTargetApp)
        {
            Logger.Debug?.Write("Target app node is null");
            return false;
        }

        // A recovered target means analysis can proceed regardless of the original search result.
        if (runtimeData.TargetInfo is { RecoveredTargetNode: not null, Target: not null })
        {
            Logger.Debug?.Write("Got recovered target, no need to check for originalSearchResult");
            return true;
        }

        var originalSearchResult = runtimeData.TargetInfo?.OriginalSearchResult;
        Logger.Debug?.Write($"originalSearchResult: {originalSearchResult != null}");
        var analyzeOriginalSearchResult = originalSearchResult?.Target != null;
        // The original element only counts if the driver still reports its node as valid.
        if (analyzeOriginalSearchResult)
        {
            analyzeOriginalSearchResult = await DriverAsyncService.IsValidAsync(originalSearchResult!.Target!.UiNode);
        }


        // If the original element is valid, analysis proceeds only for an ambiguous-node failure
        // that the subclass opts into.
        if (analyzeOriginalSearchResult)
        {
            var isAllowedForNodeAmbiguous = IsValidForNodeAmbiguous();
            var isNodeAmbiguous = runtimeData.ActivityException is NodeAmbiguousException;
            Logger.Debug?.Write($"Original target {originalSearchResult!.Target!.ElementMatch} is valid and ex is NodeAmbiguousException {isNodeAmbiguous} and IsValidForNodeAmbiguous {isAllowedForNodeAmbiguous}");
            return isNodeAmbiguous && isAllowedForNodeAmbiguous;
        }

         // Without a usable original result, eligibility depends only on the target's search
         // steps.
         return IsValidTargetForAnalysis(runtimeData.TargetInfo?.Target);
    }
    
    /// <summary>
    /// Builds a responsive target with the recovered target's design-time rectangle and the failed
    /// anchor as its only anchor. It seeds the container with the recovered element as the target's
    /// Selector match, then adds the anchor's failed matches group by group. Returns true as soon
    /// as a best match exists.
    /// </summary>
    private static bool MatchesGeometry(ISearchResult recoveredSearchResult, List<TargetElementMatch<ITarget, TargetSearchSteps>> failedMatchedAnchors)
    {
        if (!failedMatchedAnchors.Any())
        {
            return false;
        }
        var foundAnchor = recoveredSearchResult.Target!.Target;
        if (foundAnchor == null)
        {
            return false;
        }
        // All entries share one target because the caller filtered them by a single anchor, so the
        // first entry's target stands for all of them.
        var anchors = new List<ITarget> { failedMatchedAnchors.First().Target };
        // The version is taken from the recovered target when it is anchorable, otherwise V3 is
        // used.
        var target = new TargetAnchorable
        {
            DesignTimeRectangle = foundAnchor.DesignTimeRectangle,
            Anchors = anchors.Cast<Target>().ToList(),
            IsResponsive = true,
            Version = foundAnchor is ITargetAnchorable anchorableFoundAnchor ? anchorableFoundAnchor.Version : NTargetVersion.V3
        };
        var targetMatchesContainer = new TargetMatchesContainer(target, anchors);
        targetMatchesContainer.Add(
            new TargetStepSearchResult
            {
                Target = target,
                Step = TargetSearchSteps.Selector,
                Matches = new List<IElementMatch>
                {
                    recoveredSearchResult.Target.ElementMatch
                }
            });
        // Groups are added cumulatively, so each best-match check also includes the matches from
        // earlier search steps.
        foreach (var group in failedMatchedAnchors.GroupBy(m => m.SearchStep))
        {
            targetMatchesContainer.Add(
                new TargetStepSearchResult
                {
                    Target = group.First().Target,
                    Step = group.Key,
                    Matches = group.Select(s => s.ElementMatch).ToList()
                });

            var anchorMatch = targetMatchesContainer.GetBestMatch();
            if (anchorMatch != null)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// StrictCloseMatch yields Selector only; any other method, null included, yields Selector plus
    /// FuzzySelector.
    /// </summary>
    private static TargetSearchSteps? GetSearchStepsByInputMethod(NewTargetInferMethod? targetDetectionInferMethod)
    {
        return targetDetectionInferMethod == NewTargetInferMethod.StrictCloseMatch ? TargetSearchSteps.Selector : TargetSearchSteps.Selector | TargetSearchSteps.FuzzySelector;
    }
    
    /// <summary>
    /// Returns null when the node has no top parent; otherwise the session returns the cache for
    /// that top parent, creating it if absent.
    /// </summary>
    private async Task<IApplicationCache> GetApplicationCacheAsync(IUiNodeX? nodeX)
    {
        var topParent = await DriverAsyncService.GetTopParentAsync(nodeX);
        if (topParent == null)
        {
            return null;
        }

        return await SelectionSessionData.GetOrAddApplicationCacheAsync(topParent);
    }

    /// <summary>
    /// Order matters: inferred targets must exist before CopyOriginalAttributes, which only touches
    /// detections that have one.
    /// </summary>
    private async Task AugmentTargetDetections(ActivityRuntimeTargetContext runtimeData, AnalysisInformation? analysis, CancellationToken token)
    {
        SelectionActivityType? selectionActivityType = runtimeData.ActivityType?.ToSelectionActivityType();
        await CreateMissingInferredTargets(runtimeData.TargetApp, analysis, selectionActivityType, token);
        CopyOriginalAttributes(runtimeData, analysis);
        AddFailedTargetOrAnchorGuids(runtimeData, analysis, token);
    }

    private void AddFailedTargetOrAnchorGuids(ActivityRuntimeTargetContext context, AnalysisInformation? analysis, CancellationToken cancellationToken)
    {
        var recoveryTargetInfo = context.TargetInfo;
        // With a recovered target nothing failed, so no GUIDs are recorded.
        if (recoveryTargetInfo is { RecoveredTargetNode: not null, Target: not null })
        {
            Logger?.Debug?.Write("Recovered target, no need to check for failed targets");
            return;
        }
        // Only detections with a search result and no GUIDs yet are filled, so values set by the
        // subclass are kept.
        analysis?.Detections.OfType<TargetDetection>().Where(t => t is { SearchResult: not null, FailedTargetOrAnchorGuids: null  })
            .ForEach(t =>
            {
                t.FailedTargetOrAnchorGuids = GetFailedTargetAndAnchors(context.TargetInfo?.Target, context.TargetInfo?.OriginalSearchResult, t.SearchResult)
                    .Select(t2 => t2.Guid.ToString()).ToList();
            });
    }

    private async Task CreateMissingInferredTargets(ITargetApp targetApp, AnalysisInformation? analysis, SelectionActivityType? activityType, CancellationToken token)
    {
        // The list is snapshotted before the loop because each iteration assigns InferredTarget,
        // which changes the filter's result.
        foreach (var detection in (analysis?.Detections.OfType<TargetDetection>().Where(t => t is {InferredTarget: null, NodeX: not null}) ?? Enumerable.Empty<TargetDetection>()).ToList())
        {
             Logger.Debug?.Write($"Creating inferred target for method {detection.InferMethod}");
            // A failure affects only the current detection: it is logged and traced, its
            // InferredTarget stays null, and the loop moves on.
            try
            {
                var analyzeOriginalSearchResult = await GetApplicationCacheAsync(detection.NodeX);
                var searchSteps = GetSearchStepsByInputMethod(detection.InferMethod);
                // A null owner marks the request as a target rather than an anchor.
                TargetAnchorable? ownerTarget = await CreateTarget(targetApp, activityType, detection.NodeX, searchSteps, analyzeOriginalSearchResult, null, token) as
                    TargetAnchorable;
                if (ownerTarget == null)
                {
                    throw new Exception("Failed to create the inferred target");
                }

                var inferredAnchors = new List<ITarget>();
                foreach (IUiNodeX uiNode in detection.AnchorsNodes ?? Enumerable.Empty<IUiNodeX>())
                {
                    // One anchor that cannot be created abandons the whole inferred target for
                    // this detection.
                    ITarget? anchor = await CreateTarget(targetApp, activityType, uiNode, searchSteps, analyzeOriginalSearchResult, ownerTarget, token);
                    if (anchor == null)
                    {
                        throw new Exception("Failed to create anchor");
                    }
                    inferredAnchors.Add(anchor);
                }

                // Each created anchor must be a Target for this cast; otherwise the exception is
                // caught below like any other failure.
                ownerTarget.Anchors = inferredAnchors.Cast<Target>().ToList();
                detection.InferredTarget = ownerTarget;
            }
            catch (Exception e)
            {
                Logger.Error?.Write($"Failed to create the inferred target for method {detection.InferMethod}");
                e.Trace();
            }
        }
    }

    private static void CopyOriginalAttributes(ActivityRuntimeTargetContext runtimeData, AnalysisInformation? analysis)
    {
        // Copies visibility only when a failed target exists, but refreshes the inferred target
        // DTO for every detection that has an inferred target.
        foreach (TargetDetection detection in (analysis?.Detections.OfType<TargetDetection>().Where(t => t.InferredTarget != null) ?? Enumerable.Empty<TargetDetection>()).ToList())
        {
            TargetAnchorableDto? failedTarget = runtimeData.TargetInfo?.FailedTarget;
            if (failedTarget != null)
            {
                detection.InferredTarget!.Visibility = failedTarget.Visibility;
            }

            detection.UpdateInferredTargetDto();
        }
    }

    private async Task<ITarget> CreateTarget(ITargetApp targetApp, SelectionActivityType? activityType, IUiNodeX? nodeX, TargetSearchSteps? strategySearchSteps,
        IApplicationCache appCache, ITargetAnchorable? ownerTarget, CancellationToken token)
    {
        // A missing activity type becomes 0, and the method returns null when the session created
        // no element.
        return (await SelectionSessionData.CreateAsync(new CreateElementRequest
        {
            IsTarget = ownerTarget == null,
            OwnerTarget = ownerTarget,
            NodeX = nodeX,
            ActivityType = activityType ?? 0,
            ElementType = UIElementType.UiElement,
            TargetType = TargetType.Unknown,
            SearchSteps = strategySearchSteps,
            ApplicationCache = appCache,
            TargetApplication = targetApp
        }, token)).Created?.Element;
    }
}
