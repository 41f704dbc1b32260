using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Shared.Patterns;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Patterns
{
    /// <summary>
    /// Provides and stores indexes for and quick access to WebElementData class extra attributes.
    /// </summary>
    internal class WebElementDataExtraAttributesIndexes
    {
        private readonly Dictionary<string, int> _nameToIndex = new();

        /// <summary>
        /// Indexes follow array order from 0, so ["a", "b"] gives a=0 and b=1; a duplicate name
        /// makes Add throw.
        /// </summary>
        public WebElementDataExtraAttributesIndexes(string[] attributeNameArray)
        {
            int indx = 0;
            foreach (var name in attributeNameArray)
                _nameToIndex.Add(name, indx++);
        }

        public bool TryGetIndex(string name, out int index) => this._nameToIndex.TryGetValue(name, out index);
        public IEnumerable<string> AttributeNames => _nameToIndex.Keys;
    }


    internal static class WebElementProperties
    {
        private record PropertyData(PropertyInfo Property, PatternAttributeDataAttribute AttributeData);
        /// <summary>
        /// Maps each pattern attribute name to the WebElementData property that carries it; two
        /// properties with the same attribute name make ToDictionary throw during type
        /// initialization.
        /// </summary>
        private static readonly Dictionary<string, PropertyData> s_attributeNameToProperty = 
            typeof(WebElementData)
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.IsDefined(typeof(PatternAttributeDataAttribute)))
            .Select(p => new PropertyData(p, p.GetCustomAttribute<PatternAttributeDataAttribute>( )!))
            .ToDictionary(kv => kv.AttributeData.AttributeName, kv => kv);
        /// <summary>
        /// Only always-collected attributes are kept here; Create drops these names from per-tag
        /// collection because every element already supplies them.
        /// </summary>
        private static readonly System.Collections.Generic.ISet<string> s_attributeNames = s_attributeNameToProperty.Where(kv => kv.Value.AttributeData.AttributeCollectedTypeRelevance == AttributeCollectedType.AlwaysCollected).Select(kv => kv.Key).ToSet();

        /// <summary>
        /// Returns false for unknown names. For known ones it returns true when the value is a
        /// string, and also when it is null but the attribute is always collected.
        /// </summary>
        public static bool TryGetAttributeValue(string attributeName, WebElementData instance, out string? attrValue)
        {
            attrValue = null;


            if (!s_attributeNameToProperty.TryGetValue(attributeName, out var propertyData))
                return false;

            // A non-string property value is treated like null.
            if (propertyData.Property.GetValue(instance) is string val)
                attrValue = val;

            return (attrValue != null || propertyData.AttributeData.AttributeCollectedTypeRelevance == AttributeCollectedType.AlwaysCollected);
        }

        public static System.Collections.Generic.ISet<string> AttributeNames => s_attributeNames;
    }

    internal class PatternsCollection
    {
        private PatternsCollection(
            IReadOnlyList<Pattern> patterns,
            PatternIncludes patternIncludes,
            ServerConfigurationPatternsKey? patternsKey,
            IReadOnlyDictionary<string, ISet<string>> attributesPerTag,
            IReadOnlySet<string> attributesPerAnyTag,
            bool hasDriverAttributes)
        {
            Patterns = patterns;
            PatternsKey = patternsKey;
            PatternsIncludes = patternIncludes;
            AttributesPerTag = attributesPerTag;
            AttributesPerAnyTag = attributesPerAnyTag;
            HasDriverAttributes = hasDriverAttributes;
        }

        /// <summary>
        /// Gets the attributes that should be collected for all elements, regardless of them being part of the defined elements.
        /// </summary>
        public IReadOnlySet<string> AttributesPerAnyTag { get; }

        /// <summary>
        /// Gets attributes that should be collected for the given tag for selector generation
        /// </summary>
        public IReadOnlyDictionary<string, ISet<string>> AttributesPerTag { get; }

        public bool HasDriverAttributes { get; }

        /// <summary>
        /// Gets the list of patterns.
        /// </summary>
        public IReadOnlyList<Pattern> Patterns { get; }

        public PatternIncludes PatternsIncludes { get; set; }

        /// <summary>
        /// Gets the key configured in Action Center for patterns.
        /// </summary>
        public ServerConfigurationPatternsKey? PatternsKey { get; }

        /// <summary>
        /// Creates a PatternsCollection instance by parsing a list of pattern configuration objects.
        /// </summary>
        /// <param name="patterns">The list of pattern configurations to process.</param>
        /// <param name="patternsKey">An optional Patterns Key used for pattern options, if already retrieved.</param>
        /// <returns>A new PatternsCollection object if the patterns are produced.</returns>
        public static PatternsCollection Create(IReadOnlyList<Pattern> patterns, PatternIncludes patternIncludes, ServerConfigurationPatternsKey? patternsKey)
        {
            // A null list yields null, not an empty collection.
            if (patterns == null)
                return null;

            // this is "GetEnabledAttributes" - to get AlwaysOn (like animated etc)
            var attributesCollectedBySemaDomExtractor = WebElementProperties.AttributeNames;
            Dictionary<string, ISet<string>> attributesPerTag = new();
            HashSet<string> attributesPerAnyTag = new();
            bool hasDriverAttributes = false;
            foreach (var pattern in patterns)
            {
                foreach (var patternData in pattern.Data.Patterns)
                {
                    // Skip any tag replacements from processing logic
                    if (patternData.Tag == null || patternData.IsArray)
                        continue;

                    // Only attributes the DOM extractor does not already supply need extra
                    // collection.
                    var remainingAttributes = patternData.Attributes.Where(a => !attributesCollectedBySemaDomExtractor.Contains(a.Name)).ToList();
                    if (remainingAttributes.Count != 0)
                    {
                        // Any-tag attributes go to the set collected for every element and never
                        // set HasDriverAttributes.
                        if (patternData.IsAny)
                        {
                            attributesPerAnyTag.UnionWith(remainingAttributes.Select(a => a.Name));
                        }
                        else
                        {
                            // One set per tag name is shared by all patterns naming that tag, so
                            // their attributes merge without duplicates.
                            ISet<string> tagItem = attributesPerTag.GetOrAddValue(patternData.Tag.Name, static () => new HashSet<string>());
                            remainingAttributes.ForEach(a => tagItem.Add(a.Name));
                            // Stays true once any tag-specific attribute needs the driver.
                            hasDriverAttributes = hasDriverAttributes || remainingAttributes.Any(a => a.Type == IAttributeComparer.Type.Driver);
                        }
                    }
                }
            }

            return new PatternsCollection(patterns, patternIncludes, patternsKey, attributesPerTag, attributesPerAnyTag.ToReadOnlySet(), hasDriverAttributes);
        }
    }
}
