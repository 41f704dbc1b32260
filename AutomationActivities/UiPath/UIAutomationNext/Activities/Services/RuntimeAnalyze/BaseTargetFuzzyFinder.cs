/*
 * Builds fuzzy, text-based selectors for a target and its anchors, then runs one immediate search
 * with them. Selector tags are rebuilt from raw attribute maps or from existing selectors:
 * excluded keys are dropped and web text attribute names are mapped to shorter names. Text
 * attributes are ranked as text, innerText, aaname. Each distinct non-empty text value produces a
 * selector whose last tag carries that single attribute with a "check" argument. Derived classes
 * pass targets through GetSearchResult and accept results with IsValidSearchMatchResult, which
 * needs a score of at least 0.9.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze
{
    internal abstract class BaseTargetFuzzyFinder
    {
        /// <summary>
        /// TryTruncateKey uses this map, and keys it does not contain pass through unchanged; for
        /// example "visibleinnertextshort" becomes "innerText".
        /// </summary>
        private static readonly Dictionary<string, string> s_webCtrlAttrNameToTruncated = new Dictionary<string, string>
        {
            { "aanameshort", "aaname" },
            { "innertextshort", "innerText" },
            { "visibleinnertext", "innerText" },
            { "visibleinnertextshort", "innerText" },
            { "innertext", "innerText" },
        };

        /// <summary>
        /// List position is the rank, so index 0 wins. Matching is case-sensitive, so a lowercase
        /// "innertext" counts only after truncation has renamed it.
        /// </summary>
        private static readonly List<string> s_prioritizedTextAttributes = new List<string>
        {
            "text",
            "innerText",
            "aaname"
        };


        /// <summary>
        /// IsExcludedKey checks this set with a case-sensitive match.
        /// </summary>
        private static readonly HashSet<string> s_unusedArguments = new HashSet<string>
        {
            "isleaf",
            "outertextshort",
            "innerhtmlshort",
            "outerhtmlshort"
        };

        /// <summary>
        /// Set on the target and every anchor only when approximate matches are enabled.
        /// </summary>
        private const double FuzzyAccuracy = 0.5;
        private readonly ISelectionService _selectionService;
        private readonly ITargetFindService _targetFindService;
        protected readonly ITaggedLogger Logger;


        protected BaseTargetFuzzyFinder(ISelectionService selectionService, ITargetFindService targetFindService, ITaggedLogger taggedLogger)
        {
            this._selectionService = selectionService;
            this._targetFindService = targetFindService;
            this.Logger = taggedLogger;
        }

        /// <summary>
        /// Groups by lowercased value and keeps the best-ranked name in each group. For example,
        /// text="OK", innerText="ok" and aaname="Cancel" give text="OK" and aaname="Cancel", in
        /// rank order.
        /// </summary>
        protected List<SelectorTagAttributeModel> GetPrioritizedUniqueTextAttributes(SelectorTagModel tag)
        {
            return tag.Attributes.Where((SelectorTagAttributeModel a) => s_prioritizedTextAttributes.Contains(a.Name))
                .OrderBy((SelectorTagAttributeModel item) => s_prioritizedTextAttributes.IndexOf(item.Name)).ToList()
                .GroupBy(g => g.Value.ToLower())
                .Select(g => g.OrderBy((SelectorTagAttributeModel item) => s_prioritizedTextAttributes.IndexOf(item.Name)).First())
                .ToList();
        }

        protected bool PrioritizedTextAttributesContains(string tag)
        {
            return s_prioritizedTextAttributes.Contains(tag);
        }

        /// <summary>
        /// Returns null when attrs is null, the selector does not parse, or it has no tags.
        /// Otherwise the first tag gains each non-excluded, non-empty attribute under its truncated
        /// name.
        /// </summary>
        protected SelectorTagModel GetTagWithAttributes(NodeSelectorAttributes attrs)
        {
            if ((attrs == null ||
                !this._selectionService.TryCreateSelector(attrs.Selector, out SelectorModel uilibrarySelector) ||
                !uilibrarySelector.Tags.Any()))
            {
                return null;
            }
            SelectorTagModel tag = uilibrarySelector.Tags[0];
            attrs.ValidAttributes.Where((KeyValuePair<string, string> kvp) => !IsExcludedKey(kvp.Key) && !kvp.Value.IsNullOrEmpty())
                .ForEach((KeyValuePair<string, string> kvp) => tag.AddAttribute(TryTruncateKey(kvp.Key), kvp.Value));
            return tag;
        }

        /// <summary>
        /// Returns false only for a null or tagless model. The filtered attributes are copied into
        /// a list first, so adding to the tag does not change the sequence being iterated. Original
        /// attribute names stay in place beside their truncated copies.
        /// </summary>
        protected bool ModifySelectorAttributes(SelectorModel model)
        {
            if (model == null || !model.Tags.Any())
            {
                return false;
            }

            foreach (SelectorTagModel tagKvp in model.Tags)
            {
                List<SelectorTagAttributeModel> attributes =
                    tagKvp.Attributes
                        .Where(kvp => !IsExcludedKey(kvp.Name) && !kvp.Value.IsNullOrEmpty())
                        .ToList();

                foreach (SelectorTagAttributeModel attribute in attributes)
                {
                    tagKvp.AddAttribute(TryTruncateKey(attribute.Name), attribute.Value);
                }
            }

            return true;
        }

        protected bool IsValidSearchMatchResult(ISearchResult searchResult)
        {
            // A null score compares as false, so a result without an element match is invalid.
            bool isValid = searchResult?.Target?.UiNode != null && searchResult.Target?.ElementMatch?.Score >= 0.9;
            this.Logger.Debug?.Write($"Search result with ElementMatch.Score {searchResult?.Target?.ElementMatch?.Score} is valid: {isValid}");
            return isValid;
        }

        /// <summary>
        /// Returns null when there is no application runtime data. With approximate matches
        /// enabled, it sets FuzzyAccuracy on the caller's target and anchors in place. The zero
        /// timeout makes this a single search with no waiting.
        /// </summary>
        protected async Task<ISearchResult> GetSearchResult(ActivityRuntimeTargetContext runtimeContext, ITarget target,
            FuzzyOptions fuzzyOptions, CancellationToken token)
        {
            if (runtimeContext.ApplicationRuntimeData == null)
            {
                return null;
            }
            if (fuzzyOptions?.EnableApproximateMatches == true)
            {
                target.GetTargetAndAnchors().ForEach(t => t.FuzzyAccuracy = FuzzyAccuracy);
            }

            TargetFindRequest targetFindRequest = new TargetFindRequest
            {
                Target = target,
                Timeout = 0,
                IsAnchorSearchRequired = target.GetAnchors().Any(),
                WaitPrimaryUntilTimeout = false,
                ApplicationRuntimeData = runtimeContext.ApplicationRuntimeData,
                EnableMinimizedWindows = true,
                LogSelectorClosestMatches = false,
                FuzzyOptions = fuzzyOptions
            };
            // The bare catch also swallows cancellation, so a cancelled token gives null instead
            // of an exception.
            try
            {
                return await this._targetFindService.FindAsync(targetFindRequest, token);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each variant is cloned from the original last tag. Because tags[^1] is overwritten on
        /// every pass, the caller's list ends up holding the last variant's tag.
        /// </summary>
        protected void AddOrSetFuzzyTextAttribute(Dictionary<ITarget, List<string>> targetFuzzySelectorsWithTextAttr,
            ITarget targetOrAnchor, List<SelectorTagModel> tags)
        {
            // Last throws if tags is empty.
            SelectorTagModel tag = tags.Last();
            List<string> result = new List<string>();
            foreach (SelectorTagAttributeModel textAttr in GetPrioritizedUniqueTextAttributes(tag))
            {
                SelectorTagModel selectorWithNewTextAttribute = tag.Clone();
                selectorWithNewTextAttribute.RemoveAttributes((SelectorTagAttributeModel selector) =>
                        PrioritizedTextAttributesContains(selector.Name) && !selector.Name.Equals(textAttr.Name));
                // A match always exists, because textAttr came from this tag and is the one
                // prioritized name that the removal keeps.
                SelectorTagAttributeModel newTextAttr = selectorWithNewTextAttribute.Attributes
                    .First((SelectorTagAttributeModel attr) => PrioritizedTextAttributesContains(attr.Name));
                if (newTextAttr.Value.IsNullOrEmpty())
                {
                    this.Logger.Debug?.Write($"Text attribute {newTextAttr.Name} is empty");
                    continue;
                }
                selectorWithNewTextAttribute.RemoveAttribute(newTextAttr.Name);
                // The attribute is replaced by one with the same name and value plus the "check"
                // argument.
                selectorWithNewTextAttribute.AddAttribute(newTextAttr.Name, "check", newTextAttr.Value);
                tags[^1] = selectorWithNewTextAttribute;

                SelectorModel selector = new SelectorModel(tags);
                string textFuzzySelector = selector.AsText;
                result.Add(textFuzzySelector);
                this.Logger.Debug?.Write(
                    $"Adding to {targetOrAnchor.GetDebugName()} fuzzy selector {textFuzzySelector}");
            }

            // If every text value was empty, the tags were never changed, so the plain selector is
            // the only entry. Any earlier entry for this target in the dictionary is overwritten.
            if (!result.Any())
            {
                SelectorModel selector = new SelectorModel(tags);
                string textFuzzySelector = selector.AsText;
                targetOrAnchor.FuzzyPartialSelector = textFuzzySelector;
                targetFuzzySelectorsWithTextAttr[targetOrAnchor] = new List<string> { textFuzzySelector };
            }
            else
            {
                targetOrAnchor.FuzzyPartialSelector = result.First();
                targetFuzzySelectorsWithTextAttr[targetOrAnchor] = result;
            }
            // Marks the target or anchor for the fuzzy text search step and resets its type to
            // Unknown.
            targetOrAnchor.SearchSteps = UiPath.UIAutomationNext.Enums.TargetSearchSteps.FuzzyText;
            targetOrAnchor.TargetType = TargetType.Unknown;
        }

        private static bool IsExcludedKey(string key)
        {
            return s_unusedArguments.Contains(key);
        }

        private static string TryTruncateKey(string key)
        {
            return s_webCtrlAttrNameToTruncated.TryGetValue(key, out string shortKey) ? shortKey : key;
        }
    }
}
