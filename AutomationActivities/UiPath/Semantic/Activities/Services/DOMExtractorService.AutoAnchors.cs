/*
 * Gathers candidate anchors for a web element from a prebuilt DOM cache and picks one as the main
 * anchor. Sources include aria-labelledby targets, label-for matches, fieldset legends, radio and
 * checkbox labels, nearby labels by layout, button text or icons, and text attributes such as
 * placeholder or title. Sources are tried in a fixed order, and that order sets priority:
 * duplicates by Text are collapsed keeping the earliest. A separate routine numbers extracted
 * nodes and links each to its nearest extracted ancestor by walking the cache's child index.
 */
using System;
using UiPath.Semantic.Activities.Services.Js;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using System.Drawing;
using UiPath.Semantic.Activities.Enums;
using UiPath.Shared.Anchor2;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
{
    /// <summary>
    /// Each source appends to one list in priority order. Both the dedup by Text and the
    /// main-anchor scan depend on that order, so moving a block changes which anchor wins.
    /// </summary>
    private static AutoAnchorsResult GetAutoAnchors(WebElementData element, DOMCache cache, DOMExtractorConfig config)
    {
        var anchors = new List<DOMAutoAnchor>();

        if (!string.IsNullOrEmpty(element.AriaLabelledBy))
        {
            // aria-labelledby can hold several space-separated ids. RemoveEmptyEntries drops
            // blanks from repeated spaces, so "a  b" yields ["a", "b"]. Every element found under
            // each id is added.
            var ariaLabelledById = element.AriaLabelledBy.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var labelId in ariaLabelledById)
            {
                if (cache.ElementsByIdAttribute.TryGetValue(labelId, out var ariaLabels))
                {
                    anchors.AddRange(ariaLabels.Select(label => new DOMAutoAnchor { Anchor = label, AnchorType = DOMAutoAnchorType.AriaLabelledBy }));
                }
            }
        }

        // The element's id and its name are both looked up in the for-attribute index. If id and
        // name are equal, the same labels are added twice; the later grouping by Text removes the
        // copies.
        if (!string.IsNullOrEmpty(element.Id) && cache.ElementsByForAttribute.TryGetValue(element.Id, out var labels))
        {
            anchors.AddRange(labels.Select(label => new DOMAutoAnchor { Anchor = label, AnchorType = DOMAutoAnchorType.LabelFor }));
        }

        if (!string.IsNullOrEmpty(element.Name) && cache.ElementsByForAttribute.TryGetValue(element.Name, out var labelsForName))
        {
            anchors.AddRange(labelsForName.Select(label => new DOMAutoAnchor { Anchor = label, AnchorType = DOMAutoAnchorType.LabelFor }));
        }

        if (element.IsGroup)
        {
            // Only a legend child that has valid text is considered.
            var legend = cache.GetChildren(element, e => e.IsLegendByTag() && e.HasValidText()).SingleOrDefaultSafe();
            if (legend != null)
            {
                anchors.Add(new DOMAutoAnchor { Anchor = legend, AnchorType = DOMAutoAnchorType.Legend });
            }
        }

        switch (element.ElementType)
        {
            case UIElementType.RadioButton:
            case UIElementType.CheckBox:
                if (TryGetLabelForRadioOrCheckbox(element, cache, out var labelForInput))
                {
                    var labelText = GetText(labelForInput);
                    if (!string.IsNullOrWhiteSpace(labelText))
                    {
                        // When the label found is the input itself, the anchor carries the text
                        // directly and has no Anchor element.
                        if (labelForInput == element)
                            anchors.Add(new DOMAutoAnchor { AnchorType = DOMAutoAnchorType.Self, Text = labelText });
                        else
                            anchors.Add(new DOMAutoAnchor { Anchor = labelForInput, AnchorType = DOMAutoAnchorType.LabelParent });
                    }
                }
                break;
        }

        // Checkboxes and radios that are themselves label elements with text are excluded here,
        // since their own text already identifies them.
        if (IsValidForPositionBasedAutoAnchoring(element))
        {
            // parent stays in scope after this test and is reused below, even when it fails
            // IsLabelValidForAnchor.
            if (cache.TryGetParent(element, out var parent) && parent.IsLabelValidForAnchor())
                anchors.Add(new DOMAutoAnchor { Anchor = parent, AnchorType = DOMAutoAnchorType.LabelParent });

            if (cache.TryGetParentWithSingleInput(element, out var parentWithSingleInput))
            {
                var siblingLabel = cache.GetChildren(parentWithSingleInput, e => e.IsLabelValidForAnchor()).SingleOrDefaultSafe();
                if (siblingLabel != null)
                    anchors.Add(new DOMAutoAnchor { Anchor = siblingLabel, AnchorType = DOMAutoAnchorType.Sibling });
            }

            if (parent != null)
            {
                // Candidates are the parent's valid label children not already used as anchors.
                // Text-like inputs accept labels with Left or Right alignment, and checkboxes and
                // radios accept Bottom. The smallest Distance wins; OrderBy is stable, so on ties
                // the first child returned wins.
                var closestLabel = cache.GetChildren(parent, e => e.IsLabelValidForAnchor() && !e.IsUsedAsAnchor, _ => false).Select(l =>
                    {
                        var relation = element.AbsoluteRegion.GetElementRelationData(l.AbsoluteRegion);
                        // The is-pattern binds tighter than &&, so this reads as (type is
                        // InputBox, TextArea or DropDown) && (alignment is Left or Right).
                        if (element.ElementType is UIElementType.InputBox or UIElementType.TextArea or UIElementType.DropDown && relation.AlignmentType is RelationAlignmentType.Left or RelationAlignmentType.Right)
                            return new Tuple<ElementRelationData, WebElementData>(relation, l);

                        if (element.ElementType is UIElementType.CheckBox or UIElementType.RadioButton && relation.AlignmentType is RelationAlignmentType.Bottom)
                            return new Tuple<ElementRelationData, WebElementData>(relation, l);

                        return null;
                    }).Where(t => t != null).OrderBy(t => t.Item1.Distance)
                    .FirstOrDefault();

                if (closestLabel != null)
                    anchors.Add(new DOMAutoAnchor { Anchor = closestLabel.Item2, AnchorType = DOMAutoAnchorType.LabelByPosition });
            }

        }

        // Buttons fall back in steps: a text child first, then the button's own text, then an icon
        // child with valid text.
        if (element.IsButtonElement())
        {
            var textElement = cache.GetChildren(element, c => c.IsValidTextElement()).SingleOrDefaultSafe();
            if (textElement != null)
                anchors.Add(new DOMAutoAnchor { Anchor = textElement, AnchorType = DOMAutoAnchorType.Value });
            else
            {
                var txt = GetText(element);

                if (!string.IsNullOrEmpty(txt))
                {
                    anchors.Add(new DOMAutoAnchor { Text = txt, AnchorType = DOMAutoAnchorType.Self });
                }
                else
                {
                    var icon = cache.GetChildren(element, c => c.IsIcon() && c.HasValidText()).SingleOrDefaultSafe();
                    if (icon != null)
                        anchors.Add(new DOMAutoAnchor { Anchor = icon, AnchorType = DOMAutoAnchorType.Value });
                }
            }
        }

        // Attribute-based anchors come last, so they lose the Text dedup to any element-based
        // anchor with the same text.
        foreach (var type in GetTextBasedAutoAnchorsTypeByPriority(element))
        {
            var anchor = GetTextBasedAutoAnchorByType(element, type);
            if (anchor != null)
            {
                anchors.Add(anchor);
            }
        }

        // Keeps the first anchor for each distinct Text, so the order anchors were added above
        // sets their priority. An element-based anchor's Text is its element's valid text.
        anchors = anchors.GroupBy(a => a.Text).Select(g => g.First()).ToList();

        var mainAnchor = GetMainAutoAnchor(element, anchors, config);

        // This filter runs only when the main anchor is an element that does not overlap the
        // target by the 0.9 threshold and more than one anchor exists. It then drops element
        // anchors that do overlap, and keeps text-only anchors. With a null main anchor, null ==
        // false is false and nothing is removed.
        if (mainAnchor?.Anchor?.AbsoluteRegion.Overlaps(element.AbsoluteRegion, 0.9) == false && anchors.Count > 1)
            anchors = anchors.Where(a => a.Anchor == null || !a.Anchor.AbsoluteRegion.Overlaps(element.AbsoluteRegion, 0.9)).ToList();

        return new AutoAnchorsResult
        {
            MainAnchor = mainAnchor,
            Anchors = anchors.ToArray()
        };
    }

    private static bool IsValidForPositionBasedAutoAnchoring(WebElementData element)
    {
        return element.ElementType.IsInputElement() && !(element.ElementType is UIElementType.CheckBox or UIElementType.RadioButton && element.IsLabelByTag() && !string.IsNullOrEmpty(GetText(element)));
    }

    /// <summary>
    /// An anchor is returned only when the attribute contains a letter and passes validation. Alt
    /// applies only to images, and Name goes through the friendly-name conversion instead of
    /// TryGetValidText. Any other type returns null.
    /// </summary>
    private static DOMAutoAnchor GetTextBasedAutoAnchorByType(WebElementData el, DOMAutoAnchorType type)
    {
        switch (type)
        {
            case DOMAutoAnchorType.AriaLabel:
                {
                    if (el.AriaLabel.HasAnyLetter() && el.AriaLabel.TryGetValidText(out var validAriaLabelText))
                        return new DOMAutoAnchor { Text = validAriaLabelText, AnchorType = DOMAutoAnchorType.AriaLabel };
                    break;
                }
            case DOMAutoAnchorType.HiddenLabel:
                {
                    if (el.HiddenLabel.HasAnyLetter() && el.HiddenLabel.TryGetValidText(out var validHiddenLabelText))
                        return new DOMAutoAnchor { Text = validHiddenLabelText, AnchorType = DOMAutoAnchorType.HiddenLabel };
                    break;
                }
            case DOMAutoAnchorType.Placeholder:
                {
                    if (el.Placeholder.HasAnyLetter() && el.Placeholder.TryGetValidText(out var validPlaceholderText))
                        return new DOMAutoAnchor { Text = validPlaceholderText, AnchorType = DOMAutoAnchorType.Placeholder };
                    break;
                }
            case DOMAutoAnchorType.Alt:
                {
                    if (el.ElementType == UIElementType.Image && el.Alt.HasAnyLetter() && el.Alt.TryGetValidText(out var validAltText))
                        return new DOMAutoAnchor { Text = validAltText, AnchorType = DOMAutoAnchorType.Alt };
                    break;
                }
            case DOMAutoAnchorType.Title:
                {
                    if (el.Title.HasAnyLetter() && el.Title.TryGetValidText(out var validTitleText))
                        return new DOMAutoAnchor { Text = validTitleText, AnchorType = DOMAutoAnchorType.Title };
                    break;
                }
            case DOMAutoAnchorType.Name:
                {
                    if (el.Name.HasAnyLetter() && el.Name.TryToUserFriendlyName(out var nameFriendly))
                        return new DOMAutoAnchor { Text = nameFriendly, AnchorType = DOMAutoAnchorType.Name };
                    break;
                }
        }

        return null;
    }

    /// <summary>
    /// HiddenLabel always comes first. Checkboxes and radios try AriaLabel before Placeholder, and
    /// other elements try the reverse; Alt and Title follow.
    /// </summary>
    private static IEnumerable<DOMAutoAnchorType> GetTextBasedAutoAnchorsTypeByPriority(WebElementData el)
    {
        yield return DOMAutoAnchorType.HiddenLabel;
        if (el.ElementType is UIElementType.CheckBox or UIElementType.RadioButton)
        {
            yield return DOMAutoAnchorType.AriaLabel; // aria-label anchor has high priority
            yield return DOMAutoAnchorType.Placeholder;
        }
        else
        {
            yield return DOMAutoAnchorType.Placeholder;
            yield return DOMAutoAnchorType.AriaLabel;
        }
        yield return DOMAutoAnchorType.Alt;
        yield return DOMAutoAnchorType.Title;
    }

    /// <summary>
    /// Buttons take the first anchor that is not an icon, or the first anchor of any kind. Other
    /// elements take the first valid-text element anchor that qualifies, then fall back to the
    /// first anchor, or null when the list is empty.
    /// </summary>
    private static DOMAutoAnchor GetMainAutoAnchor(WebElementData element, List<DOMAutoAnchor> anchors, DOMExtractorConfig config)
    {
        if (element.IsButtonElement())
        {
            return anchors.FirstOrDefault(a => a.Anchor == null || !a.Anchor.IsIcon()) ?? anchors.FirstOrDefault();
        }

        // FindAll already returns a new List, so ToList makes a second copy.
        var validTextAnchors = anchors.FindAll(a => a.Anchor is { } anchor && anchor.IsValidTextElement()).ToList();

#pragma warning disable S2589
        DOMAutoAnchor mainAnchor = null!;
#pragma warning restore S2589

        foreach (var mainAnchorCandidate in validTextAnchors)
        {
            var addCandidate = false;
            // A checkbox label is accepted outright unless its trimmed, lowercased text is in
            // YesNoLabels. A label such as "Yes" takes the overlap check instead, so it is skipped
            // if it covers the checkbox by the 0.9 threshold.
            if (element.ElementType == UIElementType.CheckBox && !config.CheckboxData.YesNoLabels.Contains(mainAnchorCandidate.Anchor.GetValidText().Trim().ToLower()))
            {
                addCandidate = true;
            }
            else if (!mainAnchorCandidate.Anchor.AbsoluteRegion.Overlaps(element.AbsoluteRegion, 0.9))
            {
                addCandidate = true;
            }

            if (addCandidate)
            {
                mainAnchor = mainAnchorCandidate;
                break;
            }
        }
        mainAnchor ??= anchors.FirstOrDefault()!;
        return mainAnchor;

    }
    /// <summary>
    /// Each pass picks the unprocessed node with the smallest numeric extraction-id suffix and
    /// walks its subtree breadth-first through ElementsByParentExtractionId. Extracted nodes get
    /// consecutive Ids starting at rootElementId + 1. Elements that are not extracted are passed
    /// through, so their children link to the nearest extracted ancestor.
    /// </summary>
    private static void FillIdAndParentId(DOMCache cache, List<DOMRawUiNodeElement> extracted, int rootElementId)
    {
        var updated = new HashSet<DOMRawUiNodeElement>();
        // ToDictionary throws if two extracted nodes share the same DOMElement.
        var nodesByDOMId = extracted.ToDictionary(e => e.DOMElement, e => e);
        int currentId = rootElementId;

        while (extracted.Count > updated.Count)
        {
            var minValue = int.MaxValue;
            DOMRawUiNodeElement min = null;
            foreach (var el in extracted.Where(e => !updated.Contains(e)))
            {
                var extractionid = el.DOMElement.ElementExtractionId;
                // The suffix after the last '_' is parsed, so "x_12" gives 12. int.Parse throws if
                // that suffix is not numeric.
                var id = int.Parse(extractionid.Substring(extractionid.LastIndexOf('_') + 1));
                if (id < minValue)
                {
                    min = el;
                    minValue = id;
                }
            }

            // The comparison is strict, so if every remaining suffix is int.MaxValue nothing is
            // picked. Returning here stops the outer loop from repeating forever.
            if (min == null)
                return;

            // The walk root gets ParentId -1 and DOMParentId null.
            var stack = new List<Tuple<WebElementData, int, string>> { new Tuple<WebElementData, int, string>(min.DOMElement, -1, null) };

            // The list works as a queue. Count is read again on each iteration, so children
            // appended during the loop are visited too.
            for (var i = 0; i < stack.Count; i++)
            {
                var item = stack[i];
                var el = item.Item1;
                var parentId = item.Item2;
                var domParentId = item.Item3;
                if (nodesByDOMId.TryGetValue(el, out var node))
                {
                    // Pre-increment makes the first assigned Id rootElementId + 1.
                    node.Id = ++currentId;
                    node.ParentId = parentId;
                    node.DOMId = el.ElementExtractionId;
                    node.DOMParentId = domParentId;

                    updated.Add(node);

                    // Later descendants queued from this element inherit this node as their
                    // parent.
                    parentId = node.Id;
                    domParentId = node.DOMId;
                }

                if (cache.ElementsByParentExtractionId.TryGetValue(el.ElementExtractionId, out var children))
                    stack.AddRange(children.Select(ch => new Tuple<WebElementData, int, string>(ch, parentId, domParentId)));
            }
        }
    }
}
