/*
 * Classifies and enriches cached web elements after DOM extraction. It decides element types from
 * DOM features, marks groups and containers, and maps hidden radio buttons, checkboxes and
 * comboboxes to the visible elements that stand in for them. Positions come from the driver in
 * bulk: FillAbsoluteRegionAsync matches nodes to cache entries by the extraction id in the
 * DomExtractor attribute, and FillAbsolutePositionForTextNodes then derives text node regions from
 * the parent's Node and AbsoluteRegion, so it relies on those being filled first. All results are
 * written in place on the WebElementData objects held by the DOMCache; FillRelevantContainers
 * reads the IsGroup flag that FillGroupElements sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.Semantic.Activities.Services;

internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
{
    /// <summary>
    /// Needs Expandable or HasPopup first; after that, a button tag is enough, and any other
    /// element needs at least one child that IsOption. For example, a div with HasPopup but no
    /// option children returns false.
    /// </summary>
    private static bool IsValidListBoxByDOMFeatures(DOMCache cache, WebElementData el, DOMFeatures features)
    {
        // relaxing what features we need to have if it's a button
        if (!features.HasFlag(DOMFeatures.Expandable) && !features.HasFlag(DOMFeatures.HasPopup))
            return false;

        if (el.IsButtonByTag())
            return true;

        if (!cache.GetChildren(el, child => child.IsOption()).Any())
            return false;

        return true;
    }

    /// <summary>
    /// Returns true in three cases: a link tag with a non-negative TabIndex or a valid href; an
    /// element with button role that is Focusable or has a non-blank aria-label; a table cell by
    /// role that is Selectable. A link with TabIndex -1 and no valid href still falls through to
    /// the role checks.
    /// </summary>
    private static bool IsButtonElementTypeByDOMFeatures(WebElementData el, DOMFeatures features)
    {
        // If has a valid href or tabindex, it's a button 
        if (el.IsLinkByTag())
        {
            // TabIndex 0 or above counts, while -1 does not.
            if (el.TabIndex >= 0)
                return true;

            if (el.HasValidHref)
                return true;
        }

        if (el.IsButtonByRole())
        {
            //for a tag, a button can not be focusable - it can only be a link; but checkbox or radio buttons do not have the focusable feature
            if (features.HasFlag(DOMFeatures.Focusable) || !string.IsNullOrWhiteSpace(el.AriaLabel))
                return true;
        }

        if (el.IsTableCellByRole() && features.HasFlag(DOMFeatures.Selectable))
            return true;

        return false;
    }

    /// <summary>
    /// Adds one attribute per requested name. "tag" and "type", matched case-insensitively, take
    /// the element's Tag and Type properties. Any other name takes data.Attributes at the same
    /// index, so Attributes is read in the same order as attributesToCollect. Adds nothing when
    /// either array is null.
    /// </summary>
    private static void FillAttributes(RawUiNodeElement info, WebElementData data, string[] attributesToCollect)
    {
        if (attributesToCollect is null || data.Attributes is null)
            return;

        for (int i = 0; i < attributesToCollect.Length; i++)
        {
            if ("tag".Equals(attributesToCollect[i], StringComparison.OrdinalIgnoreCase))
                info.AddAttribute("tag", data.Tag);
            else if ("type".Equals(attributesToCollect[i], StringComparison.OrdinalIgnoreCase))
                info.AddAttribute("type", data.Type);
            else
                info.AddAttribute(attributesToCollect[i], data.Attributes[i]);
        }
    }

    /// <summary>
    /// For each relevant or valid text element not yet claimed, walks up the ancestor chain by
    /// ParentElementExtractionId and runs the recursive overload on every ancestor, so containers
    /// form from the bottom up. Inputs sort first (key 0 against 1), so input ancestors are
    /// evaluated before ancestors reached only through text. The walk stops at a null parent id or
    /// an id missing from the cache.
    /// </summary>
    private static void FillRelevantContainers(DOMCache cache, DOMExtractorService.AnalysisRequest request)
    {
        // Set IsUsedByContainer to true for:
        // all the valid elements which has a relevant parent, according to the extraction rules, and all parents
        foreach (var element in cache.Elements
                                     .Where(e => IsRelevantElement(e, request) || e.IsValidTextElement())
                                     .OrderBy(e => e.IsInputElement() ? 0 : 1)
            )
        {
            // The flag is read at iteration time, so an element claimed by a container built
            // earlier in this same loop is skipped.
            if (element.IsUsedByContainer)
                continue;

            var parentExtractionId = element.ParentElementExtractionId;
            while (parentExtractionId != null &&
                   cache.ElementsByExtractionId.TryGetValue(parentExtractionId, out var dataParent))
            {
                // With a null list, candidates that stay unclaimed at this level are not reported
                // anywhere.
                FillRelevantContainers(cache, dataParent, unusedElements: null, request);
                parentExtractionId = dataParent.ParentElementExtractionId;
            }
        }
    }
    /// <summary>
    /// Decides whether root becomes a container. Children that are relevant, valid text or already
    /// Container become candidates. Other children are recursed into, passing childrenToUse, so
    /// their unclaimed candidates bubble up to root. Candidates that root contains are claimed when
    /// root qualifies; the rest go to the caller's list.
    /// </summary>
    private static void FillRelevantContainers(
        DOMCache cache,
        WebElementData root,
        List<WebElementData> unusedElements,
        DOMExtractorService.AnalysisRequest request)
    {
        // Stops on a claimed element or an existing container, which also keeps repeated ancestor
        // walks from redoing the same subtree.
        if (root.IsUsedByContainer || root.ElementType == UIElementType.Container)
            return;

        // An element without children contributes nothing.
        if (!cache.ElementsByParentExtractionId.TryGetValue(root.ElementExtractionId, out var children))
            return;

        var childrenToUse = new List<WebElementData>();
        
        foreach (var child in children.Where(ch => !ch.IsUsedByContainer))
        {
            if (IsRelevantElement(child, request) ||
                child.IsValidTextElement() ||
                child.ElementType == UIElementType.Container)
            {
                childrenToUse.Add(child);
                continue;
            }
            
            // The child is not a candidate itself, so its leftover descendants are collected into
            // childrenToUse instead.
            FillRelevantContainers(cache, child, childrenToUse, request);

            // The recursion may have just turned this child into a Container, which makes it a
            // candidate of root as well.
            if (child.ElementType == UIElementType.Container)
            {
                childrenToUse.Add(child);
            }
        }

        // First rule: root qualifies if it contains at least one relevant or valid text candidate.
        var useParent = childrenToUse.Any(e => root.Contains(e) && (IsRelevantElement(e, request) || e.IsValidTextElement()));
        
        // FYI / info
        // this only takes into direct children containers into account, so it might not take into account unused 
        // containers with the condition of being several levels deep inside the actual container
        if (!useParent)
        {
            // Second rule: for example, a root with no relevant candidate but two contained
            // container candidates still qualifies.
            useParent = childrenToUse.Count(e => e.ElementType == UIElementType.Container && root.Contains(e)) >= 2;
        }
        
        if (!useParent)
        {
            // Third rule: an element marked as a group qualifies even without candidates.
            useParent = root.IsGroup;
        }
        
        // A root that is itself relevant or valid text keeps its own type, but it still claims its
        // contained candidates below.
        if (useParent && !root.IsValidTextElement() && !IsRelevantElement(root, request))
        {
            root.ElementType = UIElementType.Container;
            root.ElementTypeSource = ElementTypeSource.DOM;
        }
        
        // Set the IsUsedByContainer flag on children, based on overlapping rules region
        foreach (var ch in childrenToUse)
        {
            // Candidates outside root, or all of them when root does not qualify, are passed up so
            // a higher ancestor can claim them.
            if (useParent && root.Contains(ch))
                ch.IsUsedByContainer = true;
            else
                unusedElements?.Add(ch);
        }
    }

    /// <summary>
    /// Uses two bulk driver calls, one for positions and one for the DomExtractor attribute, keyed
    /// by the same nodes. Only nodes with positive width and height and a non-blank attribute are
    /// mapped. The second part of the split id is the cache key, and unknown ids are ignored.
    /// Elements with no match keep their previous region and Node.
    /// </summary>
    private async Task FillAbsoluteRegionAsync(DOMCache cache, IReadOnlyCollection<IUiNodeX> descendants)
    {
        // This method fills the AbsoluteRegions and the Nodes for the extracted elements
        var inputsAndTexts = await _driverService.GetBulkPositionAsync(descendants, true);
        var inputsAndTextsAttr =
            await _driverService.GetAttributeAsync<string>(descendants, UiNodeAttribute.DomExtractor);
        foreach (var node in inputsAndTexts)
        {
            var region = node.Value;
            if (region.Width > 0 &&
                region.Height > 0 && inputsAndTextsAttr.TryGetValue(node.Key, out var attrId) && !string.IsNullOrWhiteSpace(attrId))
            {
                var extractionId = DOMExtractorIdHelper.SplitDomExtractorId(attrId).Item2;
                if (cache.ElementsByExtractionId.TryGetValue(extractionId, out var element))
                {
                    element.AbsoluteRegion = region;
                    element.Node = node.Key;
                }
            }
        }
    }

    /// <summary>
    /// Text nodes get no driver node of their own, so they are placed through their parent. Text
    /// nodes whose parent has no Node, or which have no relative position, stay unchanged.
    /// </summary>
    private void FillAbsolutePositionForTextNodes(DOMCache cache)
    {
        foreach (var textNode in cache.Elements.Where(f => f.IsTextNode))
        {
            if (cache.TryGetParent(textNode, out var parent) && parent.Node is not null &&
                TryGetTextNodePosition(textNode, parent, out var node, out var absolutePosition))
            {
                textNode.Node = node;
                textNode.AbsoluteRegion = absolutePosition;
            }
        }
    }
    
    /// <summary>
    /// Outputs null and Rectangle.Empty when the element has no relative position. Otherwise the
    /// node is resolved inside the parent's node from the relative region, and the absolute region
    /// is that relative region offset with the parent's absolute location.
    /// </summary>
    private bool TryGetTextNodePosition(WebElementData element, WebElementData parent, out IUiNodeX node,
        out Rectangle absoluteRegion)
    {
        node = null;
        absoluteRegion = Rectangle.Empty;

        if (!element.TryGetTextNodeRelativePosition(out var relativeRegion))
        {
            return false;
        }

        node = GetUiNodeXFromRegion(parent.Node, relativeRegion);
        absoluteRegion = relativeRegion.OffsetWith(parent.AbsoluteRegion.Location);

        return true;
    }
    
    /// <summary>
    /// A group role or a fieldset tag marks the element directly. A table with a non-blank id is a
    /// group when a label whose for attribute equals that id has valid text and every input among
    /// its children is a checkbox or radio. Because All is true on an empty sequence, a labelled
    /// table with no input children is also marked.
    /// </summary>
    private static void FillGroupElements(DOMCache cache)
    {
        // Mark parent elements that are actually groups
        // E.g. fieldset element
        // E.g. table with label which has a "for" attribute corresponding to that table
        cache.Elements.ForEach(e =>
        {
            if (e.IsGroupByRole() || e.IsFieldsetByTag())
            {
                e.IsGroup = true;
                return;
            }

            if (e.IsTableByTag() && !string.IsNullOrWhiteSpace(e.Id) &&
                cache.ElementsByForAttribute.TryGetValue(e.Id, out var labels))
            {
                if (labels.Any(label => label.HasValidText()))
                {
                    // The labelled table is a group when all of its child inputs are checkboxes or radio buttons
                    if (cache.GetChildren(e).Where(child => child.IsInputElement()).All(inputs =>
                        inputs.ElementType is UIElementType.CheckBox or UIElementType.RadioButton))
                    {
                        e.IsGroup = true;
                    }
                }
            }
        });
    }

    private static void FillElementTypeByDOM(DOMCache cache, DOMExtractorService.AnalysisRequest request)
    {
        // Find relevant hidden inputs (radio buttons, checkboxes) and setup the interactive element instead
        cache.Elements.ForEach(e =>
        {
            // Only elements whose DOM type is an input type go on.
            if (!TryGetElementTypeByDOM(cache, e, request, out var elType, out _) || !elType.IsInputElement())
                return;

            if (elType == UIElementType.ComboBox)
            {
                if (!cache.TryGetParent(e, _ => true, out var parent))
                    return;

                // Find combobox parent and cache this violation
                if (e.IsSelectByTag() && !parent.IsHidden && parent.AbsoluteRegion.IsSimilar(e.AbsoluteRegion))
                {
                    e.IsRepresentedBy = parent;
                    EnrichFromElement(parent, e);
                    parent.ElementType = elType;
                    parent.ElementTypeSource = ElementTypeSource.DOMParent;
                    return;
                }

                var children = cache.GetChildren(parent).ToList();
                // The combobox is not mapped when the parent has any other input child.
                if (children.Any(el => el.IsInputElement() && !(el == e)))
                    return;

                // Other child combobox found
                var comboBoxChild = children.FirstOrDefault(el =>
                    string.Equals(el.AriaRole, "combobox", StringComparison.InvariantCultureIgnoreCase));
                // Without a combobox-role child nothing is mapped, and the return below means
                // comboboxes never reach the checkbox and radio steps.
                if (comboBoxChild is not null)
                {
                    e.IsRepresentedBy = comboBoxChild;
                    EnrichFromElement(comboBoxChild, e);
                    comboBoxChild.ElementType = elType;
                    comboBoxChild.ElementTypeSource = ElementTypeSource.DOMSibling;
                }

                return;
            }

            if (elType is UIElementType.CheckBox or UIElementType.RadioButton)
            {
                // Find parent radio or checkbox and cache this violation
                if (cache.TryGetParent(e, el => el.ElementType == elType, out var parentInput) &&
                    parentInput is not null)
                {
                    e.IsRepresentedBy = parentInput;
                    EnrichFromElement(parentInput, e);
                    return;
                }

                if (TryGetElementForHiddenRadioOrCheckbox(cache, e, out var elMarkDown))
                {
                    e.IsRepresentedBy = elMarkDown;
                    EnrichFromElement(elMarkDown, e);
                    elMarkDown.ElementType = elType;
                    elMarkDown.ElementTypeSource = ElementTypeSource.DOMParent;
                    return;
                }

                // If no parent was found, we are going to check there is a label with the same "for" attribute
                if (!e.Id.IsNullOrEmpty() && cache.ElementsByForAttribute.TryGetValue(e.Id, out var labels))
                {
                    // When several labels share the for attribute, the last one with valid text
                    // wins.
                    var labelForText = labels.LastOrDefault(l => l.HasValidText());
                    if (labelForText is not null)
                    {
                        e.IsRepresentedBy = labelForText;
                        EnrichFromElement(labelForText, e);
                        labelForText.ElementType = elType;
                        labelForText.ElementTypeSource = ElementTypeSource.DOMLabelFor;
                        return;
                    }
                }
                
                // check the label associated
                if (TryGetLabelForRadioOrCheckbox(e, cache, out var labelAssociated) &&
                    !ReferenceEquals(labelAssociated, e) &&
                    labelAssociated.HasValidText())
                {
                        e.IsRepresentedBy = labelAssociated;
                        EnrichFromElement(labelAssociated, e);
                        labelAssociated.ElementType = elType;
                        labelAssociated.ElementTypeSource = ElementTypeSource.DOMLabelParent;
                        return;
                }

                // Check inputs with "for" attribute but which have never been mapped (recursion not attempted on parents): checkbox, radio, combobox, date
                // Note: the aria-label is not supported here to have compatibility with the ElementType and other modifiers
                if (!e.Id.IsNullOrEmpty() && cache.ElementsByForAttribute.TryGetValue(e.Id, out var labelsFor))
                {
                    // Only labels without valid text can match here, since a label with text would
                    // have been taken in the earlier for-label step.
                    var inputLabel = labelsFor.LastOrDefault(l => !l.HasValidText());

                    if (inputLabel is not null)
                    {
                        e.IsRepresentedBy = inputLabel;
                        EnrichFromElement(inputLabel, e);
                        inputLabel.ElementType = elType;
                        inputLabel.ElementTypeSource = ElementTypeSource.DOMLabelFor;
                        // also updating the InnerText, as it's what is extracted
                        inputLabel.InnerText = e.InputValue;
                        return;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Same fallback chain as FillElementTypeByDOM, but only over hidden elements. The differences:
    /// the sibling check compares by reference, the role is lowered with ToLowerInvariant, and the
    /// last label step also needs a non-blank InputValue.
    /// </summary>
    private static void FillInputElementFromHiddenElement(DOMCache cache, DOMExtractorService.AnalysisRequest request)
    {
        // Find relevant hidden inputs (radio buttons, checkboxes) and setup the interactive element instead
        cache.Elements.Where(e => e.IsHidden).ForEach(e =>
        {
            if (!TryGetElementTypeByDOM(cache, e, request, out var elType, out _) || !elType.IsInputElement())
                return;

            if (elType == UIElementType.ComboBox)
            {
                if (!cache.TryGetParent(e, _ => true, out var elParent))
                    return;

                // Find combobox parent and cache this violation
                if (e.IsSelectByTag() && !elParent.IsHidden && elParent.AbsoluteRegion.IsSimilar(e.AbsoluteRegion))
                {
                    e.IsRepresentedBy = elParent;
                    EnrichFromElement(elParent, e);
                    elParent.ElementType = elType;
                    elParent.ElementTypeSource = ElementTypeSource.DOMParent;
                    return;
                }

                var children = cache.GetChildren(elParent).ToList();
                // Excludes the input itself, so only other inputs block the mapping.
                if (children.Any(el => el.IsInputElement() && !ReferenceEquals(el, e)))
                    return;

                // Other child combobox found
                var comboBoxChild = children.FirstOrDefault(el => el.AriaRole?.ToLowerInvariant() == "combobox");
                if (comboBoxChild is not null)
                {
                    e.IsRepresentedBy = comboBoxChild;
                    EnrichFromElement(comboBoxChild, e);
                    comboBoxChild.ElementType = elType;
                    comboBoxChild.ElementTypeSource = ElementTypeSource.DOMSibling;
                }

                return;
            }

            if (elType is UIElementType.CheckBox or UIElementType.RadioButton)
            {
                // Find parent radio or checkbox and cache this violation
                if (cache.TryGetParent(e, el => el.ElementType == elType, out var elParent) &&
                    elParent is not null)
                {
                    e.IsRepresentedBy = elParent;
                    EnrichFromElement(elParent, e);
                    return;
                }

                // Find a visible ancestor which only wraps this input
                if (TryGetElementForHiddenRadioOrCheckbox(cache, e, out var elMarkDown))
                {
                    e.IsRepresentedBy = elMarkDown;
                    EnrichFromElement(elMarkDown, e);
                    elMarkDown.ElementType = elType;
                    elMarkDown.ElementTypeSource = ElementTypeSource.DOMParent;
                    return;
                }

                // If no parent was found, we are going to check there is a label with the same "for" attribute
                if (!e.Id.IsNullOrEmpty() && cache.ElementsByForAttribute.TryGetValue(e.Id, out var labels))
                {
                    var labelForText = labels.LastOrDefault(l => l.HasValidText());
                    if (labelForText is not null)
                    {
                        e.IsRepresentedBy = labelForText;
                        EnrichFromElement(labelForText, e);
                        labelForText.ElementType = elType;
                        labelForText.ElementTypeSource = ElementTypeSource.DOMLabelFor;
                        return;
                    }
                }

                // check the label associated
                if (TryGetLabelForRadioOrCheckbox(e, cache, out var labelAssociated) &&
                    !ReferenceEquals(labelAssociated, e) &&
                    labelAssociated.HasValidText())
                {
                    e.IsRepresentedBy = labelAssociated;
                    EnrichFromElement(labelAssociated, e);
                    labelAssociated.ElementType = elType;
                    labelAssociated.ElementTypeSource = ElementTypeSource.DOMLabelParent;
                    return;
                }

                // A label without text for an input which has a value: the value becomes the label's text
                if (!e.Id.IsNullOrEmpty() && cache.ElementsByForAttribute.TryGetValue(e.Id, out var labelsFor) &&
                    !string.IsNullOrWhiteSpace(e.InputValue))
                {
                    var inputLabel = labelsFor.LastOrDefault(l => !l.HasValidText());
                    if (inputLabel is not null)
                    {
                        e.IsRepresentedBy = inputLabel;
                        EnrichFromElement(inputLabel, e);
                        inputLabel.ElementType = elType;
                        inputLabel.ElementTypeSource = ElementTypeSource.DOMLabelFor;
                        inputLabel.InnerText = e.InputValue;
                        return;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Walks up the ancestors, skipping hidden ones and ones under 10 in height or width; the first
    /// remaining ancestor is the candidate. Reaching the top returns false. For example, a 20x20
    /// span wrapping only this input matches, but a 300x40 row is rejected because its width
    /// exceeds 80.
    /// </summary>
    private static bool TryGetElementForHiddenRadioOrCheckbox(DOMCache cache,
        WebElementData e,
        out WebElementData result)
    {
        result = null;
        var elMarkDown = e;

        while (true)
        {
            if (!cache.TryGetParent(elMarkDown, out var parent))
                return false;

            elMarkDown = parent;

            // d holds the height.
            var d = elMarkDown.AbsoluteRegion.Height;
            var w = elMarkDown.AbsoluteRegion.Width;

            if (elMarkDown.IsHidden || (d < 10) || (w < 10))
            {
                continue;
            }
            break;
        }

        var height = elMarkDown.AbsoluteRegion.Height;
        var width = elMarkDown.AbsoluteRegion.Width;

        // There cannot be such a big clickable element for a radio/check -> so seems like we have a custom checkbox/radio, which we can't control via HTML
        if (height > 80 || width > 80)
            return false;

        // If the unique child is the input -> we have a match
        if (cache.GetChildren(elMarkDown, el => el.IsInputElement()).SingleOrDefaultSafe() == e)
        {
            result = elMarkDown;
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// The label-and-radio check comes first, so a radio label that is also a button uses the radio
    /// fallbacks.
    /// </summary>
    private static string GetText(WebElementData data)
    {
        if (data.IsLabelByTag() && (data.ElementType == UIElementType.RadioButton))
        {
            return GetRadioLabelText(data);
        }
        else if (data.IsButtonElement() || data.IsIcon())
        {
            return GetButtonOrIconText(data);
        }

        return data.GetValidText();
    }
    
    /// <summary>
    /// Tries the element's valid text, then the anchor element's valid text, then the anchor's
    /// Text, and returns null when all are blank.
    /// </summary>
    private static string GetButtonOrIconText(WebElementData data)
    {
        var text = data.GetValidText();

        if (!string.IsNullOrWhiteSpace(text))
            return text;

        if (data.MainAutoAnchor?.Anchor?.HasValidText() == true)
            return data.MainAutoAnchor.Anchor.GetValidText();

        if (!string.IsNullOrWhiteSpace(data.MainAutoAnchor?.Text))
            return data.MainAutoAnchor.Text;

        return null;
    }

    /// <summary>
    /// Tries own valid text, HiddenLabel, AriaLabel, then InputValue. Unlike the button helper, it
    /// returns an empty string instead of null.
    /// </summary>
    private static string GetRadioLabelText(WebElementData data)
    {
        var text = data.GetValidText();

        if (!string.IsNullOrWhiteSpace(text))
            return text;

        if (!string.IsNullOrWhiteSpace(data.HiddenLabel))
            return data.HiddenLabel;

        if (!string.IsNullOrWhiteSpace(data.AriaLabel))
            return data.AriaLabel;

        if (!string.IsNullOrWhiteSpace(data.InputValue))
            return data.InputValue;

        // Return empty string as fallback
        return string.Empty;
    }

    /// <summary>
    /// Needs a Text-category element and a single caret from the CV data inside its region. The
    /// caret must then meet a band 20 tall running from the text's center to its right edge. For a
    /// text whose center is (200,65) and right edge 300, the band is LTRB (200,55,300,75), so a
    /// caret at (280,58,12,12) intersects and a caret in the left half does not.
    /// </summary>
    private static bool IsCvDropdown(DOMCache cache, CvElementData element)
    {
        // Contained text with downward caret icon: https://github.com/angular/components/blob/master/src/material/select/select.ts#L700
        if (element.CategoryType.ToUIElementType() != UIElementType.Text)
            return false;

        var cvCaretDown = cache.CVData
                               .Elements
                               .Where(e =>
                                          e.CategoryType == VisionCategoryType.Caret &&
                                          element.AbsoluteRegion.Contains(e.AbsoluteRegion))
                               .SingleOrDefaultSafe();

        // No single caret inside the text means it is not a dropdown.
        if (cvCaretDown is null)
            return false;

        var pointText = element.AbsoluteRegion.Center();
        var rectangleText = Rectangle.FromLTRB(pointText.X, pointText.Y - 10, element.AbsoluteRegion.Right,
                                               pointText.Y + 10);
        return rectangleText.IntersectsWith(cvCaretDown.AbsoluteRegion);
    }
}
