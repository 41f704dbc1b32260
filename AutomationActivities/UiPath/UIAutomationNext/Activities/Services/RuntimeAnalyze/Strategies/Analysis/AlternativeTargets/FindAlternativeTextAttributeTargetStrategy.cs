/*
 * Recovers a UI target that can no longer be found by searching again with fuzzy selectors built
 * from the text attributes of the last tag in the target's partial selector. DoAnalyzeAsync works
 * on a copied target and asks GetFuzzySelectorResults for candidates, which are produced lazily.
 * Each candidate's selector goes onto that target, and its text attribute or text method and text
 * go to the fuzzy finder. The first candidate that yields a UI node becomes one target detection.
 * If no candidate does, the result is null. Which attributes count as text, and how each one is
 * searched, comes from the config maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets;

[Guid("C7958FBB-9B3D-4CD9-B7A0-FA063989B1F1")]
internal class FindAlternativeTextAttributeTargetStrategy : FindAlternativeTarget<FindAlternativeTextAttributeTargetStrategyConfig>
{
    /// <summary>
    /// Called once per candidate selector until one of them yields a UI node.
    /// </summary>
    private readonly IFuzzyTargetFinder _fuzzyTargetFinder;

    public FindAlternativeTextAttributeTargetStrategy(IDriverAsyncService driverService, ISelectionSessionData selectionSessionData, ISelectorService selectorService, IFuzzyTargetFinder fuzzyTargetFinder, IRuntimeAnalyzerConfigService configService, ITaggedLoggerFactory loggerFactory)
        : base(driverService, selectionSessionData, selectorService, configService, loggerFactory.Create<FindAlternativeTextAttributeTargetStrategy>())
    {
        _fuzzyTargetFinder = fuzzyTargetFinder;
    }

    protected override async Task<AnalysisInformation?> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeContext, CancellationToken token)
    {
        // otherwise the partial selector is also modified below
        runtimeContext = runtimeContext.WithCopiedTarget();

        ITargetAnchorable? activityTarget = runtimeContext.TargetInfo?.Target;

        if (activityTarget is null)
        {
            Logger.Debug?.Write("No activity target or recovered one found");

            return null;
        }

        // Runs before the loop because GetFuzzySelectorResults reads
        // activityTarget.FuzzyPartialSelector as its starting selector.
        AddFuzzySelectorToOriginalTarget(activityTarget);

        FuzzyOptions fuzzyOptions = FuzzyOptions.WithApproximateMatches();

        foreach (var selectorResult in GetFuzzySelectorResults(activityTarget.FuzzyPartialSelector))
        {
            // The finder receives runtimeContext rather than the selector, so the candidate is
            // passed in through the copied target. The iterator's input was already captured from
            // the original value, so overwriting it here does not change the candidates that
            // follow.
            activityTarget.FuzzyPartialSelector = selectorResult.Selector;

            Logger.Debug?.Write($"Trying to find new target with selector '{activityTarget.FuzzyPartialSelector}', text '{selectorResult.Text}', text attribute '{selectorResult.TextAttribute}' or text method '{selectorResult.Method}'");

            var finderParameters = new FuzzyTargetFinderParameters(fuzzyOptions, selectorResult.TextAttribute, selectorResult.Text);

            (NewTargetInferMethod, ISearchResult)? newTargetInfo = await _fuzzyTargetFinder.FindNewTarget(runtimeContext, finderParameters, token);

            // Any null along this chain counts as a miss, and the loop moves on to the next
            // candidate.
            if (newTargetInfo?.Item2?.Target?.UiNode is null)
            {
                Logger.Debug?.Write($"No new target found with text '{selectorResult.Text}' and text attribute '{selectorResult.TextAttribute}' or text method '{selectorResult.Method}'");
                continue;
            }
            var searchResult = newTargetInfo.Value.Item2;

            Logger.Debug?.Write($"Found target successfully with text '{selectorResult.Text}' and text attribute '{selectorResult.TextAttribute}' or text method '{selectorResult.Method}'");

            // Returns on the first match, so candidate order decides which alternative wins.
            var analysisInformation = new AnalysisInformation(this);

            analysisInformation.Detections = new List<DetectionBase>
            {
                new TargetDetection
                {
                    InferMethod = newTargetInfo.Value.Item1,
                    NodeX = searchResult.Target.UiNode,
                    AnchorsNodes = searchResult.Anchors?.Select(a => a.UiNode).ToArray(),
                    Matches = await searchResult.ToTargetSearchResultDtoAsync(DriverAsyncService),
                    SearchResult = searchResult,
                }
            };

            return analysisInformation;
        }

        Logger.Debug?.Write("No new target found");

        return null;
    }

    /// <summary>
    /// Yields nothing when the selector cannot be parsed or its last tag has no entry in
    /// TagToTextAttributes. Candidates are built only as the caller enumerates them.
    /// </summary>
    internal IEnumerable<FuzzySelectorTextAttributeResult> GetFuzzySelectorResults(string? fuzzyPartialSelector)
    {
        if (!SelectorService.TryCreate(fuzzyPartialSelector, out SelectorModel? selectorModel))
        {
            Logger.Debug?.Write("No fuzzy partial selector");
            yield break;
        }

        // Only the last tag is rewritten, because it describes the element itself.
        var currentTag = selectorModel!.Tags.LastOrDefault();

        if (currentTag is null || !Config.TagToTextAttributes.TryGetValue(currentTag.Tag, out var allTextAttributes))
        {
            yield break;
        }

        // remove duplicated attributes if any but as well prioritize the ones with 'check' prefix
        var uniqueExistingAttributes = currentTag.Attributes
            .GroupBy(a => a.Name)
            .Select(g => g.FirstOrDefault(a => a.Prefix.Equals("check", StringComparison.OrdinalIgnoreCase))
                         ?? g.FirstOrDefault(a => a.Prefix.IsNullOrEmpty()))
            .Where(s => s is not null)
            .Select(s => new SelectorTagAttributeModel(s!.Name.ToLower(), s.Prefix, s.Value));

        // For example, with aaname='Save', name='Save' and title=' ', where all three are text
        // attributes for the tag, the result is {aaname: Save, name: Save}. Title is dropped
        // because its value is whitespace.
        var existingTextAttributes = uniqueExistingAttributes
            .Where(a => allTextAttributes.Contains(a.Name) && !a.Value.IsNullOrWhiteSpace())
            .ToDictionary(a => a.Name, a => a.Value!);

        // Distinct values, so each text is tried once per text attribute. In the example above
        // this leaves ["Save"].
        List<string> uniqueExistingTextAttributeValues = existingTextAttributes
            .GroupBy(a => a.Value)
            .Select(g => g.First().Value)
            .ToList();

        // need a new selector because we accumulate the fuzzy checks below
        var modelWithoutTextAttrs = new SelectorModel(selectorModel.Tags);
        // Strips every text attribute found above. Each candidate then carries only the single
        // check it adds. Names are lowercased here to match the dictionary keys.
        modelWithoutTextAttrs.Tags.Last().RemoveAttributes(a => existingTextAttributes.ContainsKey(a.Name.ToLower()));

        foreach (var textAttr in allTextAttributes)
        {
            // The outer loop runs over configured attributes, so candidates are ordered by
            // attribute first and by value second.
            foreach (var textValue in uniqueExistingTextAttributeValues)
            {
                // mightn't be an original text attribute, e.g. aaname (add fuzzy check)
                // or maybe the original attribute's value differs from the text attribute's one
                if (!existingTextAttributes.ContainsKey(textAttr) || !textValue.Equals(existingTextAttributes[textAttr], StringComparison.OrdinalIgnoreCase))
                {
                    // Each candidate starts again from the stripped model, so a check added for
                    // one attribute is not meant to carry into the next.
                    var newModel = new SelectorModel(modelWithoutTextAttrs.Tags);

                    // A text-method mapping takes precedence. Continue keeps the same attribute
                    // from also yielding a simple-attribute candidate.
                    if (Config.TextMethodToAttributeMapping.TryGetValue(textAttr, out var method))
                    {
                        SelectorService.UpdateFuzzyChecks(newModel, method, textValue);

                        yield return new FuzzySelectorTextAttributeResult(
                            Selector: newModel.AsText,
                            Method: method,
                            Text: textValue
                        );
                        continue;
                    }

                    // An attribute found in neither map yields no candidate.
                    if (Config.SimpleTextAttributes.TryGetValue(textAttr, out var actualAttrName))
                    {
                        // add fuzzy check as it's required to find new target by it
                        newModel.Tags.Last().AddAttribute(textAttr, textValue);

                        yield return new FuzzySelectorTextAttributeResult(
                            Selector: newModel.AsText,
                            TextAttribute: UiNodeAttribute.From(actualAttrName),
                            Text: textValue
                        );
                    }
                }
            }
        }
    }

    /// <summary>
    /// The generator fills in either TextAttribute or Method, never both.
    /// </summary>
    internal record FuzzySelectorTextAttributeResult(
        string Selector,
        UiNodeAttribute? TextAttribute = null,
        GetTextMethod? Method = null,
        string? Text = null
    );
}
