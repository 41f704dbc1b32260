/*
 * Runs pattern rules over a DOM snapshot and applies the actions of each matching pattern.
 * ApplyAsync wraps the cache into a list of pattern elements and fills in the attributes the rules
 * need by one of two collection paths. It then matches all patterns in parallel with a strict
 * comparer and fetches attributes needed only by the actions of matched patterns before applying
 * them. All collection steps write into the same element list through AddAttribute, so attributes
 * must be gathered before matching, where a missing attribute makes a condition fail.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.Semantic.Activities.Patterns.Contracts;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Shared.Patterns;

internal class PatternService : IPatternService
{
    /// <summary>
    /// Strict strategy: any condition whose attribute is still missing after collection fails to
    /// match.
    /// </summary>
    private static readonly AttributeComparer s_strictComparer = new(IAttributeComparer.CompareStrategy.Strict);

    private readonly IPatternDomElementFactory _patternDomElementFactory;
    private readonly IPatternActionsManager _actionsManager;
    private readonly IAttributesProvider _attributesProvider;
    private readonly ITagIdService _tagIdService;

    public PatternService(ITagIdService tagIdService, IPatternDomElementFactory patternDomElementFactory, IPatternActionsManager actionsManager, IAttributesProvider attributesProvider)
    {
        _tagIdService = tagIdService;
        _patternDomElementFactory = patternDomElementFactory;
        _actionsManager = actionsManager;
        _attributesProvider = attributesProvider;
    }

    /// <summary>
    /// Apply patterns on the specified DOM cache.
    /// This method should only be used once since it will change the attributes of teh DOM nodes.
    /// </summary>
    /// <param name="domCache">The in-out DOM</param>
    /// <param name="options">Options to run attributes collection and patterns match.</param>
    public async Task ApplyAsync(DOMCache domCache, ApplyPatternsOptions options, WebElementData? rootElement)
    {
        // With no rules, nothing is built, collected or changed.
        if (!options.Rules.Any())
        {
            return;
        }

        var dom = _patternDomElementFactory.From(domCache, options.ExtraAttributesIndexes, rootElement);

        // Only one path runs. If any rule needs driver attributes, all missing attributes are
        // fetched per node through the driver; otherwise they are fetched per tag via script.
        if (HasDriverAttributes(options.Rules))
        {
            await CollectMissingAttributesWithDriver(dom, options);
        }
        else
        {
            await CollectMissingAttributesWithScript(dom, options);
        }

        PatternMatcher patternToNodesMatchesService = new(s_strictComparer, _tagIdService);
        // Every pattern of every rule is matched independently across threads, and each match is
        // tagged with its pattern so later steps can read its actions. Without AsOrdered, the
        // result order need not follow rule order.
        var matchesForPatterns = options.Rules.SelectMany(r => r.Patterns).AsParallel().SelectMany(p =>
                {
                    var matches = patternToNodesMatchesService.GetMatches(dom, p.Data);
                    matches.ForEach(r => r.Pattern = p);
                    return matches;
                });
        var results = matchesForPatterns.ToList();
        // Runs after matching so that action-only attributes are fetched just for nodes that
        // matched.
        await CollectAttributesForActionsAsync(dom, results, options);
        foreach (var match in results)
        {
            _actionsManager.Apply(match, match.Pattern!.Actions, match.Pattern);
        }

    }

    private async Task CollectAttributesForActionsAsync(IList<PatternDomElement> dom, IList<PatternMatch> results, ApplyPatternsOptions options)
    {
        // Semantic DOM extractor collects these attributes in case the pattern matches.
        // So there is no point in collecting them here
        var attributesCollectedBySemaDomExtractor = WebElementProperties.AttributeNames;
        Dictionary<string, ISet<PatternDomElement>> attributesToCollect = [];
        foreach (var match in results.Where(r => r.Pattern?.Actions != null))
        {
            // Attributes listed in ExtraAttributesIndexes are skipped too.
            foreach (var attribute in match.Pattern!.Actions!.GetAttributes()
                .Where(a => !options.ExtraAttributesIndexes.AttributeNames.Contains(a.AttributeName) && !attributesCollectedBySemaDomExtractor.Contains(a.AttributeName)))
            {
                // Only nodes still lacking the attribute are queued. The HashSet keeps a node once
                // per attribute even when several matches point to it.
                foreach (var node in match.GetNodesWithId(attribute.ElementId).Where(n => n.GetAttribute(attribute.AttributeName) == null))
                {
                    attributesToCollect.GetOrAddValue(attribute.AttributeName, () => new HashSet<PatternDomElement>()).Add(node);
                }
            }
        }
        if (attributesToCollect.Count == 0)
        {
            return;
        }
        // Keys are attribute names, and values are the underlying driver nodes to query for that
        // attribute.
        var nodesByAttribute = attributesToCollect.ToDictionary(kv=>kv.Key, kv => kv.Value.Select(n => n.Node.Node).ToArray());
        var attributesRequests = await _attributesProvider.GetAttributesByNodes(nodesByAttribute);
        // Results are keyed by driver node, so elements without one cannot receive values.
        foreach (var node in dom.Where(e => e.Node.Node != null))
        {
            foreach (var attribute in attributesRequests)
            {
                if (attribute.AttributeValues.TryGetValue(node.Node.Node!, out var value))
                {
                    node.AddAttribute(attribute.Name, value);
                }
            }
        }
    }

    private async Task CollectMissingAttributesWithScript(IList<PatternDomElement> dom, ApplyPatternsOptions options)
    {
        var perTagAttributes = RequieredAttributesSelector.GetPerTagAttributes(dom, options);
        if (perTagAttributes.Count == 0)
        {
            return;
        }
        var perTagAttributesArrays = perTagAttributes.ToDictionary(kv => kv.Key, kv => kv.Value.ToArray());
        var attributes = await _attributesProvider.GetAttributesByTags(perTagAttributesArrays, options.SessionId, options.RootNode);
        // A null response, or one with no entries, leaves the DOM unchanged.
        if (attributes?.AttributesForId.Count > 0)
        {
            foreach (var node in dom)
            {
                // Values for an element are positional and pair with its tag's requested names in
                // order. For example, names [type, name] and values [text, q] give type=text and
                // name=q. Zip stops at the shorter list.
                if (attributes.AttributesForId.TryGetValue(node.Node.ElementExtractionId, out var attr) && perTagAttributesArrays.TryGetValue(node.Node.Tag, out var attrForNode))
                {
                    foreach (var pair in attrForNode.Zip(attr, (Name, Value) => (Name, Value)))
                    {
                        node.AddAttribute(pair.Name, pair.Value);
                    }
                }
            }
        }
    }
    private async Task CollectMissingAttributesWithDriver(IList<PatternDomElement> dom, ApplyPatternsOptions options)
    {
        // The result maps each key to the elements needing it, in the same shape used for action
        // attributes. An empty map skips the driver call.
        var perNodeAttributes = RequieredAttributesSelector.GetPerNodeAttributes(dom, options);
        if (perNodeAttributes.Count == 0)
        {
            return;
        }
        var attributesByNode = perNodeAttributes.ToDictionary(kv => kv.Key, kv => kv.Value.Select(n => n.Node.Node).ToArray());
        var attributesRequests = await _attributesProvider.GetAttributesByNodes(attributesByNode);
        foreach (var node in dom.Where(e => e.Node.Node != null))
        {
            foreach (var attribute in attributesRequests)
            {
                if (attribute.AttributeValues.TryGetValue(node.Node.Node!, out var value))
                {
                    node.AddAttribute(attribute.Name, value);
                }
            }
        }
    }

    /// <summary>
    /// True when any rule set needs driver-side attributes.
    /// </summary>
    private static bool HasDriverAttributes(IEnumerable<PatternsCollection> rules)
        => rules.Any(r => r.HasDriverAttributes);
}
