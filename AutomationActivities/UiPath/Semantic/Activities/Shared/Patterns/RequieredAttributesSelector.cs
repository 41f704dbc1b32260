using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    /// <summary>
    /// Works out which attributes must be read from the captured elements, leaving out those
    /// already covered by the extra-attribute indexes.
    /// </summary>
    internal static class RequieredAttributesSelector
    {
        /// <summary>
        ///     Returns a set of attributes that has to be checked for every element, and
        ///     a set of elements per each attribute that must be checked
        /// </summary>
        public static IDictionary<string, ISet<PatternDomElement>> GetPerNodeAttributes(IList<PatternDomElement> dom, ApplyPatternsOptions options)
        {
            var ret = new Dictionary<string, ISet<PatternDomElement>>();
            // Attributes every rule wants on any tag are merged once, so each element checks the
            // union across all rules.
            var allExtraAttributes = options.Rules.Select(r => r.AttributesPerAnyTag).SelectMany(a => a).ToSet();
            foreach(var e in dom.Where(e => e.Node.Node != null)) {
                foreach(var patterns in options.Rules)
                {
                    // This is a fresh copy for each element and rule, so the per-tag union below
                    // never leaks into later elements.
                    var attrs = allExtraAttributes.ToSet();
                    if(patterns.AttributesPerTag.TryGetValue(e.Tag.Name, out var attrsPerTag))
                    {
                        attrs.UnionWith(attrsPerTag);
                    }
                    // Attributes already held by the extra-attribute indexes are skipped, because
                    // they need no per-element check.
                    foreach(var a in attrs.Where(a => !options.ExtraAttributesIndexes.AttributeNames.Contains(a)))
                    {
                        ret.GetOrAddValue(a, () => new HashSet<PatternDomElement>()).Add(e);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        ///    Returns a set of attributes that has to be checked for all elements with a specific tag
        /// </summary>
        public static IDictionary<string, ISet<string>> GetPerTagAttributes(IList<PatternDomElement> dom, ApplyPatternsOptions options)
        {
            //extra attributes like innerText should be handled by the RootElement dom element
            var collectedAttributes = options.ExtraAttributesIndexes.AttributeNames.ToSet();
            var attributesPerTag = new Dictionary<string, ISet<string>>();
            var attributesPerAny = new HashSet<string>();
            foreach(var patterns in options.Rules)
            {
                attributesPerAny.UnionWith(patterns.AttributesPerAnyTag);
                foreach(var byTag in patterns.AttributesPerTag)
                {
                    // Attributes that are already collected are filtered out here. The per-any set
                    // is filtered later, before it is spread across tags.
                    attributesPerTag.GetOrAddValue(byTag.Key, () => new HashSet<string>()).UnionWith(byTag.Value.Where(a => !collectedAttributes.Contains(a)));
                }
            }
            attributesPerAny.RemoveWhere(a => options.ExtraAttributesIndexes.AttributeNames.Contains(a));
            if(attributesPerAny.Count > 0)
            {
                // Every tag present in the dom receives the per-any attributes. A tag listed by a
                // rule but absent from the dom keeps only its own set.
                dom.ForEach(e => attributesPerTag.GetOrAddValue(e.Tag.Name, () => new HashSet<string>()).UnionWith(attributesPerAny));
            }
            return attributesPerTag;
        }
    }
}
