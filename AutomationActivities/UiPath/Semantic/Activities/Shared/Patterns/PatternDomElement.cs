/*
 * Wraps one extracted web element as a node in a pattern-matching tree, carrying its tag, its
 * children and attributes added at run time. Attribute lookups fall back from added attributes to
 * the element's main properties, then to extra attributes found by index. Names found nowhere are
 * remembered in a concurrent set so callers can report what was missing. AggregateTags must run
 * after the tree is built, so that each node's ChildrenTag holds the tag ids of the node and its
 * whole subtree for fast filtering.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Patterns;
using UiPath.UIAutomationCore;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class PatternDomElement
    {
        private readonly Dictionary<string, string> _dynamicAttributes = new Dictionary<string, string>();
        /// <summary>
        /// Used as a concurrent set: only the keys matter, and the stored values are always null.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte?> _missingAttributesSet = new ConcurrentDictionary<string, byte?>();
        private readonly WebElementDataExtraAttributesIndexes _extraAttributesIndexes;

        // null because majority of nodes does not have any children
        private List<PatternDomElement> _children = null;

        public PatternDomElement(
            WebElementData data,
            PatternElementTag tag,
            WebElementDataExtraAttributesIndexes extraAttributesIndexes)
        {
            Node = data;
            Tag = tag;
            _extraAttributesIndexes = extraAttributesIndexes;
            ChildrenTag = new TagFlags();
        }

        public WebElementData Node { get; }

        public PatternElementTag Tag { get; }

        public TagFlags ChildrenTag { get; }

        /// <summary>
        /// This is null rather than empty for a node that never received a child, so callers must
        /// check before iterating.
        /// </summary>
        public IReadOnlyList<PatternDomElement> Children => _children;

        public bool HasMissingAttributes => _missingAttributesSet.Count > 0;

        public IEnumerable<string> MissingAttributes => _missingAttributesSet.Keys;

        public void AddChild(PatternDomElement child)
        {
            _children ??= new List<PatternDomElement>();
            _children.Add(child);
        }

        public void AddAttribute(string name, string value)
        {
            // Dictionary.Add throws on a name already added. Adding a name also clears any earlier
            // miss recorded for it.
            _dynamicAttributes.Add(name, value);
            _missingAttributesSet.TryRemove(name, out _);
        }

        public Optional<string> GetAttribute(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(name + " must be a valid string");
            }

            //dynamically added
            if (_dynamicAttributes.TryGetValue(name, out var value))
            {
                return new Optional<string>(value);
            }


            //main attributes
            if (WebElementProperties.TryGetAttributeValue(name, Node, out var strValue))
            {
                return new Optional<string>(strValue);
            }

            //extra attributes
            if (_extraAttributesIndexes.TryGetIndex(name, out var index))
            {
                // The index points into the element's extra attribute array and comes from the
                // shared index map.
                return Node.Attributes[index];
            }

            // Reached only when all three sources lack the name; it is recorded once, however
            // often it is asked for.
            _missingAttributesSet.GetOrAdd(name, _ => null);

            //we dont have the attribute
            //this can happen in 2 cases:
            //1. the attribute is not filtered (missing from the js)
            //2. the attribute truly doesnt exist for this element (usually name/ariaLabel/automationId don't exist, only in rare cases like iframe)
            return null;
        }

        /// <summary>
        /// Works post-order: each child aggregates its subtree first, then its flags are merged in.
        /// For example, a DIV with a SPAN child that holds an A ends with the bits of DIV, SPAN and
        /// A set.
        /// </summary>
        public void AggregateTags()
        {
            ChildrenTag.SetBit(Tag.Id);
            if (Children == null)
            {
                return;
            }

            foreach (var child in Children)
            {
                child.AggregateTags();
                ChildrenTag.Or(child.ChildrenTag);
                ChildrenTag.SetBit(child.Tag.Id);
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            // Only added attributes are printed, not the element's own properties.
            builder.Append($"<{Tag.Name} {Node.ElementExtractionId}");
            foreach (var attribute in _dynamicAttributes)
            {
                builder.Append(' ');
                builder.Append($"{attribute.Key}='{attribute.Value}'");
            }
            builder.Append('>');

            return builder.ToString();
        }
    }
}
