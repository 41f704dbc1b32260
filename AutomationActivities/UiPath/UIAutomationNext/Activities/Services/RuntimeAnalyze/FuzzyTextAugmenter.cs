/*
 * Produces fuzzy selector variants that carry a text check for a target, lazily as an iterator.
 * Nothing is yielded when fuzzy search is disabled. If the target's fuzzy selector already holds a
 * non-blank text and a non-default text method, that selector is the only result. Otherwise the
 * last tag of the parsed partial selector is inspected. For "ctrl" and "webctrl" tags, each
 * non-blank text-bearing attribute becomes one result: it is removed from the tag and its value is
 * passed to the selector service as a fuzzy text check with the mapped method.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class FuzzyTextAugmenter : IFuzzyTextAugmenter
{
    /// <summary>
    /// Tag names are looked up with the default case-sensitive comparer; any other tag, or a
    /// different casing, yields no results.
    /// </summary>
    private static readonly Dictionary<string, IReadOnlyList<string>> s_tagToTextAttributes = new()
    {
        { "ctrl", new List<string>() { "text", "aaname" } },
        { "webctrl", new List<string>() { "visibleinnertext", "aaname" } },
    };

    /// <summary>
    /// Maps a text attribute name to the text method used for its check; only "text",
    /// "visibleinnertext" and "aaname" can be reached through the tag table above.
    /// </summary>
    private static readonly Dictionary<string, GetTextMethod> s_textMethodToAttributeMapping = new()
    {
        { "text", GetTextMethod.Native },
        { "innertext", GetTextMethod.Visible },
        { "visibleinnertext", GetTextMethod.Visible },
        { "aaname", GetTextMethod.Accessibility },
        { "fulltext", GetTextMethod.Full },
        { "native", GetTextMethod.NativeMethod },
    };

    /// <summary>
    /// Attributes that IsSameTextMethod never skips, even when their method equals the target's
    /// current one.
    /// </summary>
    private static readonly Dictionary<GetTextMethod, IReadOnlyCollection<string>> s_duplicatedAttributesToTextMethod = new()
    {
        { GetTextMethod.Visible, new List<string>() { "visibleinnertext" } }
    };

    private readonly ISelectorService _selectorService;
    private readonly ITaggedLogger _logger;

    public FuzzyTextAugmenter(ISelectorService selectorService,
        ITaggedLoggerFactory loggerFactory)
    {
        _selectorService = selectorService;
        _logger = loggerFactory.Create<FuzzyTextAugmenter>();
    }

    public IEnumerable<FuzzySelectorResult> GetFuzzySelectorsWithText(ITarget target)
    {
        if (!target.IsEnabled(TargetSearchSteps.FuzzySearch))
        {
            _logger.Debug?.Write($"Fuzzy search is disabled");
            yield break;
        }
        var fuzzySelectorWithText = _selectorService.GetFuzzyChecks(target.FuzzyPartialSelector);
        var currentText = fuzzySelectorWithText?.Text ?? string.Empty;
        // Missing checks fall back to default(GetTextMethod), which here means no method is set;
        // it is also passed on so that variants repeating the current method are skipped.
        var currentTextMethod = fuzzySelectorWithText?.TextMethod ?? default(GetTextMethod);
        if (!currentText.IsNullOrWhiteSpace() && currentTextMethod != default(GetTextMethod))
        {
            _logger.Debug?.Write($"Returning the only fuzzy selector with text '{currentText}' and method '{currentTextMethod}'");
            // The selector is non-null here, because non-blank text can only have come from it.
            yield return fuzzySelectorWithText!;
        }
        else
        {
            foreach (var result in GetFuzzySelectorResults(target, currentTextMethod))
            {
                yield return result;
            }
        }
    }

    private IEnumerable<FuzzySelectorResult> GetFuzzySelectorResults(ITarget target, GetTextMethod targetTextMethod)
    {
        // Assumes a fuzzy partial selector exists; if it cannot be parsed, the iterator ends with
        // no results.
        var partialSelector = target.FuzzyPartialSelector!;
        if (!_selectorService.TryCreate(partialSelector, out SelectorModel? model))
        {
            yield break;
        }
        var tag = model.Tags.LastOrDefault();
        if (tag is null)
        {
            yield break;
        }
        if (!s_tagToTextAttributes.TryGetValue(tag.Tag, out var textAttributes))
        {
            yield break;
        }
        // For each attribute name, keeps the attribute with a "check" prefix (ignoring case) if
        // there is one, otherwise the unprefixed one; names that carry only other prefixes are
        // dropped.
        var checks = tag.Attributes.GroupBy(a => a.Name)
            .Select(g => g.FirstOrDefault(a => a.Prefix.Equals("check", StringComparison.OrdinalIgnoreCase))
            ?? g.FirstOrDefault(a => a.Prefix.IsNullOrEmpty()))
            .Where(s => s is not null)
            .Cast<SelectorTagAttributeModel>();
        foreach (var attr in checks)
        {
            foreach (var textAttr in textAttributes)
            {
                if (attr.Name.Equals(textAttr, StringComparison.OrdinalIgnoreCase) && !attr.Value.IsNullOrWhiteSpace()
                   && s_textMethodToAttributeMapping.TryGetValue(textAttr, out GetTextMethod textMethod))
                {
                    // Example: with current method Accessibility, "aaname" maps to Accessibility
                    // and is skipped; with current method Visible, "visibleinnertext" is kept
                    // because it is listed as duplicated.
                    if (IsSameTextMethod(targetTextMethod, textAttr, textMethod))
                    {
                        _logger.Debug?.Write($"Ignoring fuzzy selector with same method '{textMethod}'");
                        continue;
                    }
                    // Each variant starts from a new model built from the parsed tags; the
                    // attribute is removed from its last tag before UpdateFuzzyChecks applies the
                    // method and value.
                    var modelToUpdate = new SelectorModel(model.Tags);
                    modelToUpdate.Tags.Last().RemoveAttribute(attr.Name);
                    var updatedModel = _selectorService.UpdateFuzzyChecks(modelToUpdate, textMethod, attr.Value);
                    yield return new FuzzySelectorResult(updatedModel.AsText, textMethod, attr.Value);
                }
            }
        }
    }

    /// <summary>
    /// True only when the methods match and textAttr is not in the duplicated list for that method.
    /// </summary>
    private static bool IsSameTextMethod(GetTextMethod targetTextMethod, string textAttr, GetTextMethod textMethod)
    {
        return targetTextMethod == textMethod
               && (!s_duplicatedAttributesToTextMethod.TryGetValue(textMethod, out var dupAttrs)
                   || dupAttrs.All(d => !d.Equals(textAttr, StringComparison.OrdinalIgnoreCase)));
    }
}
