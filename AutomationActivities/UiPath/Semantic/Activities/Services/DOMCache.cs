/*
 * Holds the elements extracted from one page and builds lookup indexes over them on first use: by
 * extraction id, by parent extraction id, by for attribute, by id attribute, and a list of
 * label-like elements. Assigning a different array to Elements clears the element indexes, so each
 * one is rebuilt from the new array the next time it is read. Tree navigation never follows object
 * references. Parents are found through the extraction-id index and children through the parent-id
 * index. Element definitions snapshot an element's subtree together with its DOM-sourced inputs.
 * They are kept free of exact duplicates, and a size-grouped view is recomputed after each
 * addition. SetRelevantElements must run before SetSemanticContextElements, which expands its
 * result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// One instance serves one extraction. Elements must be assigned before any index property,
    /// navigation method or definition method is used, because those read it without a null check.
    /// </summary>
    internal class DOMCache
    {
        public string SessionId { get; set; }
        public DOMCVData CVData { get; set; }

        /// <summary>The framework handler the page was extracted with; null for the generic path.</summary>
        public IDOMExtractorFramework ExtractorFramework { get; set; }

        /// <summary>The region, within the page, that the extraction started from.</summary>
        public Rectangle StartingClientRegion { get; set; }

        /// <summary>The region of the element chosen to stand for a computer vision match.</summary>
        public Rectangle UIElementBoundingRectangle { get; set; }

        /// <summary>The elements within the bounding rectangle, and the hidden ones among them.</summary>
        public IReadOnlyList<WebElementData> RelevantElements { get; private set; } = Array.Empty<WebElementData>();

        public IReadOnlyList<WebElementData> HiddenRelevantElements { get; private set; } = Array.Empty<WebElementData>();

        /// <summary>The relevant elements with every ancestor of theirs: the part of the page they stand in.</summary>
        public IReadOnlyList<WebElementData> SemanticContextElements { get; private set; } = Array.Empty<WebElementData>();

        private WebElementData[] _elements;

        public WebElementData[] Elements
        {
            get => _elements;
            set
            {
                // The check compares references. Reassigning the same array instance returns early
                // and keeps the current indexes; only a different array clears them.
                if (_elements == value)
                {
                    return;
                }
                _elements = value;
                _elementsByExtractionId = null;
                _elementsByParentExtractionId = null;
                _elementsByForAttribute = null;
                _elementsByIdAttribute = null;
                _labelsByTag = null;
            }
        }

        private List<ElementDefinition> _elementDefinitions;
        public IEnumerable<ElementDefinition> ElementDefinitions => _elementDefinitions;

        private Dictionary<Size, List<ElementDefinition>> _elementDefinitionsBySize;
        public Dictionary<Size, List<ElementDefinition>> ElementDefinitionsBySize
        {
            // Definitions are grouped by the size of their root element's absolute region. The
            // property stays null while no definition has been added, and AddElementDefinition
            // resets it so the next read regroups.
            get => _elementDefinitionsBySize ??= _elementDefinitions?.GroupBy(ed => ed.Root.Element.AbsoluteRegion.Size)
                .ToDictionary(g => g.Key, g => g.ToList());
        }

        private Dictionary<string, WebElementData> _elementsByExtractionId;
        public Dictionary<string, WebElementData> ElementsByExtractionId
        {
            // Extraction ids must be unique, as ToDictionary throws on a repeated key.
            get => _elementsByExtractionId ??= Elements.ToDictionary(e => e.ElementExtractionId);
        }

        private Dictionary<string, List<WebElementData>> _elementsByParentExtractionId;
        public Dictionary<string, List<WebElementData>> ElementsByParentExtractionId
        {
            // Elements without a parent id are left out. Siblings are ordered by their extraction
            // id read as an integer, and a non-numeric id counts as 0. For example, ids "12", "3"
            // and "x" come out as "x", "3", "12".
            get => _elementsByParentExtractionId ??= Elements.Where(e => !String.IsNullOrEmpty(e.ParentElementExtractionId))
                .GroupBy(e => e.ParentElementExtractionId)
                .ToDictionary(e => e.Key, e => e.OrderBy(d => Int32.TryParse(d.ElementExtractionId, out var id) ? id : 0).ToList());
        }

        private Dictionary<string, List<WebElementData>> _elementsByForAttribute;
        public Dictionary<string, List<WebElementData>> ElementsByForAttribute
        {
            // Elements with a null or empty for attribute are left out. Several elements may share
            // a value, so each key maps to a list.
            get => _elementsByForAttribute ??= Elements.Where(e => !String.IsNullOrEmpty(e.For))
                .GroupBy(e => e.For)
                .ToDictionary(e => e.Key, e => e.ToList());
        }

        private Dictionary<string, List<WebElementData>> _elementsByIdAttribute;
        public Dictionary<string, List<WebElementData>> ElementsByIdAttribute
        {
            // Elements with an empty id are excluded, so a lookup with an empty key never
            // succeeds.
            get => _elementsByIdAttribute ??= Elements.Where(e => !String.IsNullOrEmpty(e.Id))
                .GroupBy(e => e.Id)
                .ToDictionary(e => e.Key, e => e.ToList());
        }

        private List<WebElementData> _labelsByTag;
        public List<WebElementData> LabelsByTag
        {
            // The list keeps the order of the Elements array.
            get => _labelsByTag ??= Elements.Where(e => e.IsLabelByTag()).ToList();
        }

        public bool TryGetExtractorFramework(out IDOMExtractorFramework framework)
        {
            framework = ExtractorFramework;
            return framework != null;
        }

        public void SetRelevantElements(IEnumerable<WebElementData> childrenInBoundingRectangle, IEnumerable<WebElementData> hiddenInBoundingRectangle)
        {
            // A null input becomes an empty list. Each input is copied to an array, so later
            // changes to the source sequence do not affect these properties.
            RelevantElements = childrenInBoundingRectangle?.ToArray() ?? Array.Empty<WebElementData>();
            HiddenRelevantElements = hiddenInBoundingRectangle?.ToArray() ?? Array.Empty<WebElementData>();
        }

        public void SetSemanticContextElements()
        {
            // Each relevant element is followed by its ancestors, nearest first. Distinct keeps
            // only the first occurrence, so an ancestor shared by two relevant elements appears
            // once, at its first position.
            SemanticContextElements = RelevantElements
                .SelectMany(e => new[] { e }.Concat(GetAncestors(e)))
                .Distinct()
                .ToArray();
        }

        public IEnumerable<WebElementData> GetElementsInferredByCV()
        {
            return Elements.Where(e => e.ElementTypeSource == ElementTypeSource.CV);
        }

        public IEnumerable<WebElementData> GetInputElements()
        {
            return Elements.Where(e => e.ElementType.IsInputElement());
        }

        public bool TryGetElementById(string id, out WebElementData element)
        {
            // A null id is looked up as the empty string, which the id index never contains, so
            // the method returns false. When several elements share the id, the first in array
            // order is returned.
            ElementsByIdAttribute.TryGetValue(id ?? String.Empty, out var list);
            element = list?.FirstOrDefault();
            return element != null;
        }

        public void AddToElementDefinitions(WebElementData root, UIElementType elementType)
        {
            var newElementDefinition = GetElementDefinition(root, elementType);
            AddElementDefinition(newElementDefinition);
        }

        /// <summary>
        /// The list is created on the first addition. The duplicate scan is linear in the number of
        /// definitions, and the return value tells whether the definition was new.
        /// </summary>
        public bool AddElementDefinition(ElementDefinition ed)
        {
            if (_elementDefinitions == null)
            {
                _elementDefinitions = new List<ElementDefinition>();
            }
            if (!_elementDefinitions.Any(e1 => e1.Equals(ed, ElementDefinitionMatchMode.Exact)))
            {
                _elementDefinitions.Add(ed);
                _elementDefinitionsBySize = null;
                return true;
            }
            return false;
        }

        public bool TryGetParent(WebElementData element, out WebElementData parent)
        {
            parent = null;
            // This fails for a root (null parent id) and for a parent id that is missing from
            // Elements, for example when the parent was not extracted.
            return element.ParentElementExtractionId != null
                && ElementsByExtractionId.TryGetValue(element.ParentElementExtractionId, out parent)
                && parent != null;
        }

        public bool TryGetParent(WebElementData element, Func<WebElementData, bool> filter, out WebElementData parent)
        {
            parent = FindParent(element, filter);
            return parent != null;
        }

        public bool TryGetParentWithSingleInput(WebElementData inputElement, out WebElementData parent)
        {
            parent = null;
            // The search climbs one level at a time while SingleOrDefaultSafe returns an input
            // from the parent's whole subtree. The loop stops at the first parent where it returns
            // null, and the highest parent that passed is reported.
            while (TryGetParent(inputElement, out var p))
            {
                if (GetChildren(p, e => e.IsInputElement()).SingleOrDefaultSafe() != null)
                {
                    inputElement = parent = p;
                    continue;
                }
                break;
            }
            return parent != null;
        }
        public WebElementData FindParent(WebElementData element, Func<WebElementData, bool> filter, Func<WebElementData, bool> breakCondition = null)
        {
            // The filter is tested before the break condition, so a parent that satisfies both is
            // returned. The break condition only stops the climb past a non-matching parent.
            while (TryGetParent(element, out var p))
            {
                if (filter(p))
                {
                    return p;
                }
                if (breakCondition != null && breakCondition(p))
                {
                    return null;
                }
                element = p;
            }
            return null;
        }

        public IEnumerable<WebElementData> GetAncestors(WebElementData start, Func<WebElementData, bool> filter = null)
        {
            filter ??= NoFilter;
            if (start == null)
            {
                yield break;
            }
            var current = start;
            // TryGetParent writes its result into current. Ancestors rejected by the filter are
            // skipped, but the climb continues up to the root.
            while (TryGetParent(current, out current))
            {
                if (filter(current))
                {
                    yield return current;
                }
            }
        }
        // Obtains the children of the specified root element, optionally filtered by the specified filter function.
        // Also recursively obtains the children of the found children that satisfy the recursiveFilter condition.
        public IEnumerable<WebElementData> GetChildren(WebElementData root, Func<WebElementData, bool> filter = null, Func<WebElementData, bool> recursiveFilter = null)
        {
            filter ??= NoFilter;
            recursiveFilter ??= NoFilter;
            // Direct children matching the filter are yielded first, then the matching descendants
            // of each child. For a root with children B and C, where B has child D, an unfiltered
            // call yields B, C, D.
            if (ElementsByParentExtractionId.TryGetValue(root.ElementExtractionId, out var children))
            {
                foreach (var child in children.Where(filter))
                {
                    yield return child;
                }
                foreach (var child in children.Where(recursiveFilter))
                {
                    // The recursive call passes only the filter. Below the first level the
                    // recursive filter falls back to NoFilter, so it limits only which direct
                    // children are descended into.
                    foreach (var c in GetChildren(child, filter))
                    {
                        yield return c;
                    }
                }
            }
        }

        public bool Contains(WebElementData element, Func<WebElementData, bool> childrenFilter = null, bool recursive = false)
        {
            // When recursive is false, the recursive filter rejects every child, so only direct
            // children are tested. When it is true, all descendants are tested.
            return GetChildren(element, childrenFilter, e => recursive).Any();
        }

        /// <summary>
        /// The definition of an element under its own type; an element of no known type takes the
        /// type of the inputs it holds when they are all of one type, as a custom control wrapping
        /// a native checkbox is a checkbox.
        /// </summary>
        public ElementDefinition GetElementDefinition(WebElementData root)
        {
            var definition = GetElementDefinition(root, root.ElementType);
            var inputTypes = definition.InputElements.Select(i => i.ElementType).Distinct().ToArray();
            // With two nested inputs of one type, the distinct type list has length 1, so an
            // Unknown or None root takes that type. With inputs of two types, the root keeps its
            // own type.
            if (definition.ElementType is UIElementType.Unknown or UIElementType.None && inputTypes.Length == 1)
            {
                definition.ElementType = inputTypes[0];
            }

            return definition;
        }

        public ElementDefinition GetElementDefinition(WebElementData root, UIElementType elementType)
        {
            var result = new ElementDefinition
            {
                ElementType = elementType,
                Root = GetElementStructure(root, this)
            };
            // The inputs are listed in pre-order, the root first and then each child's subtree in
            // sibling order. EqualsByInputElement compares them by this position.
            result.InputElements = GetInputElements(result.Root).ToArray();
            return result;
        }

        private static ElementStructure GetElementStructure(WebElementData root, DOMCache cache)
        {
            var result = new ElementStructure
            {
                Element = root,
            };
            // Leaves keep Children as null rather than an empty list, and EqualsByDOMStructure
            // compares the null counts.
            if (cache.ElementsByParentExtractionId.TryGetValue(root.ElementExtractionId, out var children))
            {
                result.Children = children.Select(ch => GetElementStructure(ch, cache)).ToList();
            }
            return result;
        }

        private static IEnumerable<WebElementData> GetInputElements(ElementStructure structure)
        {
            // Inputs whose type source is not DOM are not collected, but their children are still
            // searched.
            if (structure.Element.ElementTypeSource == Models.ElementTypeSource.DOM && structure.Element.IsInputElement())
            {
                yield return structure.Element;
            }
            if (structure.Children == null)
            {
                yield break;
            }
            foreach (var input in structure.Children.SelectMany(GetInputElements))
            {
                yield return input;
            }
        }

        private static bool NoFilter(WebElementData data) => true;
    }

    internal class ElementDefinition
    {
        public override string ToString()
        {
            return $"Type={ElementType}, Root={Root}";
        }

        public UIElementType ElementType { get; set; }
        public ElementStructure Root { get; set; }
        public WebElementData[] InputElements { get; set; }

        public bool Equals(ElementDefinition d2, ElementDefinitionMatchMode matchMode = ElementDefinitionMatchMode.Exact)
        {
            // The types and the root elements must match first. For an input type, matching input
            // lists settle equality without comparing the trees. Otherwise the whole structure
            // must match node by node.
            if (ElementType != d2.ElementType || !Root.Element.EqualsForElementStructure(d2.Root.Element, matchMode))
            {
                return false;
            }
            if (ElementType.IsInputElement() && EqualsByInputElement(this, d2))
            {
                return true;
            }
            return EqualsByDOMStructure(Root, d2.Root, matchMode);
        }

        private static bool EqualsByDOMStructure(ElementStructure s1, ElementStructure s2, ElementDefinitionMatchMode matchMode)
        {
            // A leaf (null Children) never equals a node with an empty Children list, because null
            // and 0 differ.
            if (!s1.Element.EqualsForElementStructure(s2.Element, matchMode)
                || s1.Children?.Count != s2.Children?.Count)
            {
                return false;
            }

            return s1.Children == null || s1.Children.AllWithIndex((ch, idx) => EqualsByDOMStructure(ch, s2.Children[idx], matchMode));
        }

        private static bool EqualsByInputElement(ElementDefinition d1, ElementDefinition d2)
        {
            // Two definitions with no inputs are not treated as equal here, so the caller falls
            // through to the structural comparison.
            if (d1.InputElements?.Length != d2.InputElements?.Length || d1.InputElements.IsNullOrEmpty())
            {
                return false;
            }

            return d1.InputElements.AllWithIndex((i1, idx) =>
            {
                var i2 = d2.InputElements[idx];
                // Inputs are paired by position and compared only on tag, type and ARIA role, so a
                // difference in size or text does not count.
                return i1.Tag == i2.Tag && i1.Type == i2.Type && i1.AriaRole == i2.AriaRole;
            });
        }
    }

    internal class ElementStructure
    {
        public WebElementData Element { get; set; }
        public List<ElementStructure> Children { get; set; }

        public override string ToString()
        {
            return $"Size={Element.AbsoluteRegion.Size}, Tag={Element.Tag}, Type={Element.Type}, Class={Element.Class}, Children={Children?.Count ?? 0}";
        }
    }
}
