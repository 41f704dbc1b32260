/*
 * Turns semantic UI elements, or plain string lists, into a compact HTML-like string plus a map
 * from numeric ids to the items they label. For elements, GenerateDomTree builds a node tree under
 * a synthetic body node, linking each element to its parent through ParentId. GenerateQueryableDom
 * then walks that tree depth-first with an explicit stack, writing opening tags and text on the
 * way down and closing tags once a node's children are done. Only candidates get an id attribute,
 * numbered by their position in the candidates collection. Every tag is made through one shared,
 * lazily created builder that resets after each Build, so each tag must be finished before the
 * next one starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Linq;
using System.Text;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services;

/// <inheritdoc/>
internal class StringifyService : IStringifyService
{
    /// <summary>
    /// Lookup key for the body root; elements whose ParentId matches no element end up under it.
    /// </summary>
    private const int RootElementId = -1;

    /// <inheritdoc/>
    public string? GenerateDom(IReadOnlyCollection<ISemanticElement> elements)
    {
        // With no candidates, no element gets an id attribute and the mapping comes back empty.
        return GenerateQueryableDom(elements, Array.Empty<ISemanticElement>())?.Dom;
    }

    /// <summary>
    /// Stringifies a collection of semantic elements and its candidates.
    /// Only the candidates are identified as such, while the other elements are only used as part of the context
    /// </summary>
    /// <param name="elements">The semantic elements to stringify</param>
    /// <param name="candidates">The matching candidates for the semantic elements</param>
    /// <returns>The result of DOM Stringification containing the resulting string and candidates mapping</returns>
    /// <exception cref="ArgumentNullException"/>
    /// <exception cref="ArgumentException"/>
    public DOMStringifyResponse<ISemanticElement>? GenerateQueryableDom(
        IReadOnlyCollection<ISemanticElement> elements, IReadOnlyCollection<ISemanticElement> candidates)
    {
        if (elements == null) throw new ArgumentNullException(nameof(elements));
        if (candidates == null) throw new ArgumentNullException(nameof(candidates));

        // Each candidate's index becomes its id, e.g. candidates [a, b] give a→0 and b→1; a
        // candidate listed twice would need two indices for one key, which ToImmutableDictionary
        // rejects with an ArgumentException.
        var candidatesMapping = candidates
            .Select((x, idx) => (idx, x))
            .ToImmutableDictionary(x => x.x, x => x.idx);
        var tree = GenerateDomTree(elements, candidatesMapping);

        var stringBuilder = new StringBuilder();
        // The flag marks a second visit: false writes the opening tag and text and schedules the
        // children, true means the children are written and only the closing tag remains.
        var stack = new Stack<(DomNode node, bool postProcess)>(elements.Count);
        stack.Push((tree, false));
        while (stack.Count > 0)
        {
            var (node, postProcess) = stack.Pop();
            if (postProcess)
            {
                // Tag is null for Text elements, so only their text appears, with no surrounding
                // markup.
                stringBuilder.Append(node.Tag?.ClosingTag);
                continue;
            }

            stringBuilder.Append(node.Tag?.OpeningTag + node.Text);
            if (node.Children.Count == 0)
            {
                stringBuilder.Append(node.Tag?.ClosingTag);
                continue;
            }

            // Pushed before the children so it pops only after all of them, which places the
            // closing tag after every descendant.
            stack.Push((node, true));
            // Children are sorted into row order by Region and pushed in reverse, so the first
            // child in row order is popped, and written, first.
            foreach (var child in node.Children.OrderByRow(n => n.Region).Reverse())
            {
                stack.Push((child, false));
            }
        }

        // The mapping is flipped to id→element so a caller can resolve an id found in the Dom back
        // to its element.
        return new DOMStringifyResponse<ISemanticElement>
        {
            Dom = stringBuilder.ToString(),
            CandidatesMapping = candidatesMapping.ToDictionary(x => x.Value, x => x.Key)
        };
    }

    /// <inheritdoc/>
    public DOMStringifyResponse<string>? GenerateQueryableDialog(IReadOnlyCollection<string> candidates)
    {
        if (candidates is null)
        {
            throw new ArgumentNullException();
        }

        // Each candidate becomes a button inside a dialog div, with ids assigned by
        // GenerateSimplifiedDOM.
        var dom = "<body><div role=\"dialog\">"
                  + GenerateSimplifiedDOM(candidates, SemanticServiceElementType.Button, out var candidatesMapping)
                  + "</div></body>";

        return new DOMStringifyResponse<string>()
        {
            Dom = dom,
            CandidatesMapping = candidatesMapping
        };
    }

    /// <inheritdoc/>
    public DOMStringifyResponse<string>? GenerateQueryableList(IReadOnlyCollection<string> candidates, SemanticServiceElementType elementType)
    {
        if (candidates is null)
        {
            throw new ArgumentNullException();
        }

        // Each candidate becomes a list entry, or a button when elementType is Button.
        var dom = "<body><ul>"
                  + GenerateSimplifiedDOM(candidates, elementType, out var candidatesMapping)
                  + "</ul></body>";

        return new DOMStringifyResponse<string>
        {
            Dom = dom,
            CandidatesMapping = candidatesMapping
        };
    }

    /// <summary>
    /// Ids follow enumeration order, e.g. ["Yes","No"] as buttons give &lt;button
    /// id="0"&gt;Yes&lt;/button&gt;&lt;button id="1"&gt;No&lt;/button&gt; and a mapping 0→"Yes",
    /// 1→"No". Candidate text is inserted as given.
    /// </summary>
    private static string GenerateSimplifiedDOM(IReadOnlyCollection<string> candidates, SemanticServiceElementType elementType, out Dictionary<int, string> candidatesMapping)
    {
        var tagType = elementType == SemanticServiceElementType.Button ? "button" : "li";
        var builder = new StringBuilder();
        candidatesMapping = new Dictionary<int, string>();
        var i = 0;
        foreach (var candidate in candidates)
        {
            candidatesMapping[i] = candidate;
            builder.Append($"<{tagType} id=\"{i}\">{candidate}</{tagType}>");
            i++;
        }

        return builder.ToString();
    }

    /// <summary>
    /// Works in two passes, so a child that appears in the input before its parent can still be
    /// linked. An element Id that repeats makes Dictionary.Add throw.
    /// </summary>
    private static DomNode GenerateDomTree(IReadOnlyCollection<ISemanticElement> elements,
        IReadOnlyDictionary<ISemanticElement, int> candidatesMapping)
    {
        if (candidatesMapping == null) throw new ArgumentNullException(nameof(candidatesMapping));

        var root = new DomNode
        {
            Tag = new DomTag("body"),
        };
        var hashMap = new Dictionary<int, DomNode>(elements.Count + 1) { { RootElementId, root } };

        foreach (var element in elements)
        {
            // Non-candidates get a null id and therefore no id attribute.
            var id = candidatesMapping.TryGetValue(element, out var candidateId) ? candidateId : null as int?;
            var node = new DomNode(element, id);
            hashMap.Add(element.Id, node);
            if (element is ISemanticGroupElement groupElement)
            {
                // Group members get fresh nodes that are neither registered in the lookup nor
                // numbered as candidates. DomNode keeps reference equality, so every new node is a
                // separate set entry.
                foreach (var child in groupElement.Elements)
                {
                    //DomNode.Children is a set so we can add duplicates to fit the group children in the Node
                    node.Children.Add(new DomNode(child));
                }
            }
        }

        foreach (var element in elements)
        {
            // A missing ParentId leaves parent null, and the element attaches to body.
            hashMap.TryGetValue(element.ParentId, out var parent);
            parent ??= hashMap[RootElementId];
            parent.Children.Add(hashMap[element.Id]);
        }

        return root;
    }

    private class DomNode
    {
        /// <summary>
        /// A set keeps no order, which is why GenerateQueryableDom sorts children by Region when
        /// writing them.
        /// </summary>
        public ICollection<DomNode> Children { get; } = new HashSet<DomNode>();
         
        public string Text { get; init; } = string.Empty;

        public Rectangle Region { get; init; } = Rectangle.Empty;

        public DomNode() { }

        public DomNode(ISemanticElement element, int? id = null)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            Tag = CreateTag(element, id);
            if (element is ISemanticTextElement textElement)
            {
                Text = textElement.Text;
            }

            // Region decides where this node falls in its parent's row order.
            Region = element.Region;
        }

        /// <summary>
        /// Returns the DomTag associated with the DomNode
        /// </summary>
        public DomTag? Tag { get; init; }

        /// <summary>
        /// Shared by every node, so a tag has to be built completely before another CreateTag call
        /// begins; Build clears it again afterwards.
        /// </summary>
        private static readonly Lazy<DomTagBuilder> s_tagBuilder = new();

        /// <summary>
        /// Text maps to no tag, so it is written as bare text. Year and DateTimeField both become
        /// date inputs, and any other type throws NotImplementedException.
        /// </summary>
        private static DomTag? CreateTag(ISemanticElement element, int? id) => element.ElementType switch
        {
            NSemanticElementType.Div => CreateTagBuilder("div", id).Build(),
            NSemanticElementType.Img => CreateTagBuilder("img", id).WithAttribute("alt", element.Description).Build(),
            NSemanticElementType.Button => AddAria(CreateTagBuilder("button", id), element).Build(),
            NSemanticElementType.Dropdown => AddAria(CreateTagBuilder("select", id), element).Build(),
            NSemanticElementType.Radiogroup => AddAria(CreateTagBuilder("fieldset", id), element).Build(),
            NSemanticElementType.Checkbox => AddAria(CreateInputTagBuilder("checkbox", id), element).Build(),
            NSemanticElementType.Textfield => AddAria(CreateInputTagBuilder("text", id), element).Build(),
            NSemanticElementType.Password => AddAria(CreateInputTagBuilder("password", id), element).Build(),
            NSemanticElementType.RadioButton => CreateInputTagBuilder("radio", id).WithAttribute("value", element.Description).Build(),
            NSemanticElementType.Year => CreateDatePickerTagBuilder(id, element).Build(),
            NSemanticElementType.DateTimeField => CreateDatePickerTagBuilder(id, element).Build(),
            NSemanticElementType.Text => null,
            _ => throw new NotImplementedException("Unsupported semantic element type"),
        };

        private static DomTagBuilder AddAria(DomTagBuilder builder, ISemanticElement element)
        {
            // WithAttribute drops null or whitespace values, so an element with no usable anchor
            // text gets no aria-label.
            builder.WithAttribute("aria-label", GetAriaLabelProperty(element));
            return builder;
        }

        private static DomTagBuilder CreateTagBuilder(string tag, int? id)
        {
            // Any tag or attributes left over from an unfinished build would carry into this one,
            // because the builder is only cleared in Build.
            s_tagBuilder.Value.WithTag(tag);
            if (id.HasValue)
            {
                s_tagBuilder.Value.WithAttribute("id", id.ToString());
            }
            return s_tagBuilder.Value;
        }

        private static DomTagBuilder CreateInputTagBuilder(string type, int? id) => CreateTagBuilder("input", id).WithAttribute("type", type);
        
        private static DomTagBuilder CreateDatePickerTagBuilder(int? id, ISemanticElement element)
            => AddAria(CreateInputTagBuilder("date", id), element);

        /// <summary>
        /// Returns null unless the element is a SemanticElement with anchors. Only DOM anchors with
        /// non-blank ContentText are passed to ToSemanticDescription.
        /// </summary>
        private static string? GetAriaLabelProperty(ISemanticElement element)
            => (element as SemanticElement)?.RawElement?.Anchors?
                .Where(x => x.Type == AutoAnchorType.DOM && !x.ContentText.IsNullOrWhiteSpace())
                .Select(x => x.ContentText).ToSemanticDescription();
    }

    private class DomTag
    {
        public DomTag(string tag, IReadOnlyDictionary<string, string>? attributes = null)
        {
            if (tag.IsNullOrWhiteSpace()) throw new ArgumentException("Tag cannot be null or empty", nameof(tag));

            var stringifiedAttributes = new StringBuilder();
            if (attributes != null)
            {
                foreach (var (key, value) in attributes)
                {
                    if (key.IsNullOrWhiteSpace()) throw new ArgumentException($"Attribute key cannot be null or whitespace", nameof(key));

                    // A null value prints the bare key. For example, tag "div" with {"id":"3"}
                    // gives <div id="3"> and </div>.
                    stringifiedAttributes.Append(value is null ? $" {key}" : $" {key}=\"{value}\"");
                }
            }

            OpeningTag = $"<{tag}{stringifiedAttributes}>";
            ClosingTag = $"</{tag}>";
        }
         
        public string OpeningTag { get; }

        public string ClosingTag { get; }

    }

    private class DomTagBuilder
    {
        private readonly Dictionary<string, string> _attributes = new();

        private string? _tag;

        public DomTagBuilder WithTag(string tag)
        {
            if (tag.IsNullOrWhiteSpace()) throw new ArgumentException("Tag cannot be null or whitespace", nameof(tag));
            _tag = tag;

            return this;
        }
        
        public DomTagBuilder WithAttribute(string key, string? value)
        {
            if (!value.IsNullOrWhiteSpace())
            {
                // A repeated key overwrites its earlier value, and blank values are never stored.
                _attributes[key] = value!;
            }

            return this;
        }

        public DomTag Build()
        {
            // If WithTag was never called, _tag is null and the DomTag constructor throws.
            // Clearing the shared dictionary afterwards is harmless because DomTag has already
            // formatted it into strings.
            var domTag = new DomTag(_tag!, _attributes);
            Reset();

            return domTag;
        }

        private void Reset()
        {
            _tag = null;
            _attributes.Clear();
        }
    }
}
