/*
 * Filters and enriches the elements held in a DOM cache, and fetches the raw element data from the
 * JavaScript side. CleanElements makes one pass over the cache and decides, element by element,
 * which ones go into a kept set. Along the way it ignores duplicates, turns some text into labels
 * and links text to buttons. Each kept element is then enriched from the elements that were not
 * kept. Kept elements and iframes are re-parented to their nearest kept ancestor, and the kept set
 * replaces the cache contents. The helpers cover copying fields between elements, relevance tests,
 * whether text can be merged, and cloning a node with a clipping region.
 */
using UiPath.Semantic.Activities.Enums;
using System.Drawing;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
{
    /// <summary>
    /// This method cleans the content of the cache, by filtering out irelevant elements, merging & enriching input elements
    /// and associating the value to an anchor/label.
    /// </summary>
    /// <param name="cache">The element cache.</param>
    /// <param name="iframes">A list ox <see cref="WebElementData"/> corresponding to iframes or input type file. No post processing is done to them.</param>
    /// <param name="request">The extraction request context.</param>
    private void CleanElements(DOMCache cache, IEnumerable<WebElementData> iframes, AnalysisRequest request)
    {
        // A set, so an element reached from several branches is kept once. For example, one large
        // icon can be chosen as the representative for several stacked icons. The Remove call in
        // the button branch also relies on this set.
        var filteredData = new HashSet<WebElementData>();
        // These arrays are fixed before the loop. Type changes made inside the loop (to Label or
        // Text) do not change which elements count as inputs or icons here.
        var inputElements = cache.GetInputElements().ToArray();
        var icons = cache.Elements.Where(e => e.IsIcon()).ToArray();

        // The order of cache.Elements matters. A nested button can be removed after it was already
        // added, and the equal-priority check below depends on whether the enclosing input was
        // processed first.
        foreach (var element in cache.Elements)
        {
            // hidden or with no display size => no relevance
            if (element.Node is null || element.IsHidden || element.IsEmptySize)
                continue;

            // Filter to keep only used file inputs
            if (element.ElementTypeSource.IsCvOrElementDefinitionBased() &&
                element is { } inputElement &&
                inputElement.IsInputElement() &&
                cache.GetChildren(inputElement, f => f.IsInputFile()).Any())
            {
                // A CV or element-definition based input that wraps a file input is dropped. The
                // file input itself is not kept by this loop.
                inputElement.Ignore();
                continue;
            }

            // Valid text that holds an anchor child becomes a Label. Otherwise its nested Text
            // children are ignored, so only the outer text remains. The element then continues
            // through the checks below.
            if (element.IsValidTextElement())
            {
                if (!element.IsUsedAsAnchor && cache.GetChildren(element, e => e.IsUsedAsAnchor).Any())
                {
                    element.ElementType = UIElementType.Label;
                }
                else
                {
                    cache.GetChildren(element, e => e.ElementType == UIElementType.Text).ForEach(e => e.Ignore());
                }
            }

            // The branches are exclusive and tested in this order: table, input component, icon,
            // button, then everything else.
            if (element.IsTableElement())
            {
                filteredData.Add(element);
            }
            else if (element.IsInputComponentElement())
            {
                // Without full extraction, an input component is kept only when it has an
                // input-element parent.
                if (!request.EnableFullExtraction && !cache.TryGetParent(element, e => e.IsInputElement(), out _))
                    continue;

                filteredData.Add(element);
            }
            else if (element.IsIcon())
            {
                // An icon is not kept when HasParentButtonWithSimilarRegion returns true for it.
                if (HasParentButtonWithSimilarRegion(cache, element))
                    continue;

                var center = element.AbsoluteRegion.Center();
                // Groups the current icon with every visible icon whose region contains its
                // center. For example, a 16x16 icon and a 24x24 icon with the same center form one
                // group.
                var elementsUnderIcon = icons
                    .Where(ie => ie == element || !ie.IsHidden && ie.AbsoluteRegion.Contains(center))
                    .ToArray();
                if (!elementsUnderIcon.Any())
                {
                    filteredData.Add(element);
                    continue;
                }

                // The largest group member is kept and the rest are ignored. In the 16x16 and
                // 24x24 example, areas 256 and 576 make the 24x24 icon win. Areas are truncated to
                // int, and MaxBy keeps the first of equal maxima, in the icons array order.
                var representation = elementsUnderIcon.MaxBy(ie => (int)ie.AbsoluteRegion.Area());
                filteredData.Add(representation);
                elementsUnderIcon.Where(e => e != representation).ForEach(e => e.Ignore());
            }
            else if (element.IsButtonElement())
            {
                // Text children not yet claimed by any element are recorded as contained by this
                // button.
                cache.GetChildren(element, e => e.ElementType == UIElementType.Text && e.ContainedByElement is null)
                     .ForEach(e => e.ContainedByElement = element);

                var directChildren = cache.GetChildren(element).ToList();
                // A button that directly contains an input is not kept at all.
                if (!directChildren.Any(e => e.IsInputElement()))
                {
                    // if the button doesn't contain an input and its text is invalid, then we ignore the button because it's probably there
                    // in order to make a custom select/combobox work
                    foreach (var child in directChildren.Where(e => e.IsButtonElement()))
                    {
                        // A nested button with valid text is downgraded to Text. Otherwise it is
                        // ignored and taken back out of the kept set, in case it was added
                        // earlier.
                        if (child.HasValidText())
                        {
                            child.ElementType = UIElementType.Text;
                        }
                        else
                        {
                            child.Ignore();
                            filteredData.Remove(child);
                        }
                    }

                    filteredData.Add(element);
                }
            }
            else
            {
                // Finds the first visible input, other than this element, that covers at least 80%
                // of it and is at least as large. For example, a 100x20 element inside a 120x30
                // input with enough overlap gets that input.
                var enclosingElement = inputElements.FirstOrDefault(ie => ie != element
                                                                     && !ie.IsHidden
                                                                     && ie.AbsoluteRegion.Overlaps(element.AbsoluteRegion,
                                                                         0.8) // 80% of element is in this parent region
                                                                     && ie.AbsoluteRegion.Area() >=
                                                                     element.AbsoluteRegion.Area());

                if (element.ElementType == UIElementType.Text)
                {
                    if (element.IsValidTextElement())
                    {
                        // Keeps any ContainedByElement already set, such as by the button branch,
                        // when no enclosing input is found.
                        element.ContainedByElement = enclosingElement ?? element.ContainedByElement; // we may populate the ContainedByElement from enrichment
                        filteredData.Add(element);
                    }
                }
                else if (element.IsInputElement() &&
                         enclosingElement is not null &&
                         (int)enclosingElement.AbsoluteRegion.Area() == (int)element.AbsoluteRegion.Area())
                {
                    // we favor elements with higher priority (i.e. text type that is backed by the element with higher priority
                    // would take over the currently enumerated input element)
                    var elementProvidersPriority = element.ElementTypeSource.GetPriority();
                    // Applies only when both inputs have the same int-truncated area. The one
                    // whose type source has the higher priority survives, and a lower-priority
                    // element is dropped.
                    var enclosingElementProvidersPriority = enclosingElement.ElementTypeSource.GetPriority();
                    if (elementProvidersPriority > enclosingElementProvidersPriority)
                    {
                        filteredData.Add(element);
                    }
                    else if (elementProvidersPriority == enclosingElementProvidersPriority)
                    {
                        // On equal priority, if the enclosing input is already kept, this element
                        // is a duplicate and is skipped.
                        if (filteredData.Contains(enclosingElement)) continue;

                        // The enclosing input wins when it alone can take focus, has a strong
                        // anchor, or has an anchor. Otherwise this element is kept.
                        if (!element.CanFocus() && enclosingElement.CanFocus() ||
                            !element.HasStrongAnchor() && enclosingElement.HasStrongAnchor() ||
                            !element.HasAnchor() && enclosingElement.HasAnchor())
                        {
                            continue;
                        }

                        filteredData.Add(element);
                    }
                }
                else if (enclosingElement is null)
                {
                    // Reached only when no input covers the element. Covered non-text elements,
                    // and inputs covered by a larger input, fall through and are not kept.
                    filteredData.Add(element);
                }
            }
        }

        // Everything not kept becomes the excluded set. It supplies enrichment candidates and
        // marks the parents to skip.
        ISet<WebElementData> excludedElements = cache.Elements.Where(e => !filteredData.Contains(e)).ToSet();
        foreach (var element in filteredData)
        {
            EnrichFromCandidates(cache, element, excludedElements);
            // Points to the nearest ancestor that was kept, or null when FindParent finds none.
            element.ParentElementExtractionId = cache.FindParent(element, parent => !excludedElements.Contains(parent))?.ElementExtractionId;
        }

        // Iframes are never filtered here, but they are re-parented the same way, so their parent
        // ids refer only to kept elements.
        iframes.ForEach(e => e.ParentElementExtractionId = cache.FindParent(e, parent => !excludedElements.Contains(parent))?.ElementExtractionId);

        // The cache from now on holds only the kept elements.
        cache.Elements = filteredData.ToArray();
    }

    /// <summary>
    /// Send a request to the JS side to extract all the elements and returns the merged output.
    /// </summary>
    /// <param name="node">Target node to extract elements from.</param>
    /// <inheritdoc cref="IDOMExtractorService.ExtractAsync"/>
    private async Task<DOMWebData> ExtractElementsFromJsAsync(IUiNodeX node, AnalysisRequest request)
    {
        // The text length limit comes from TextElementMaxLength. All other settings are passed
        // straight from the analysis request.
        var extractionRequest = new SemanticExtractDataRequest(node,
                                                               request.Framework,
                                                               request.RootElementId,
                                                               request.SessionId,
                                                               request.IsInIFrame,
                                                               TextElementMaxLength,
                                                               request.WebAttributes,
                                                               request.PreviousSessionId,
                                                               request.EnableSessionHistory,
                                                               request.EnableTextNodes);

        try
        {
            return await _jsRunner.SemanticExtractDataAsync(extractionRequest);
        }
        catch (InvalidNodeException ex)
        {
            // Only InvalidNodeException is caught: it is logged and null is returned, so callers
            // must handle a null result. Any other exception propagates.
            _logger.Exception(ex);
            return null;
        }
    }

    #region Helpers

    private static void EnrichFromIcon(WebElementData container, WebElementData icon)
    {
        // Each field is copied only when the container's own value is blank, so container values
        // always win.
        if (string.IsNullOrWhiteSpace(container.HiddenLabel))
        {
            container.HiddenLabel = icon.HiddenLabel;
        }

        if (string.IsNullOrWhiteSpace(container.AriaLabel))
        {
            container.AriaLabel = icon.AriaLabel;
        }

        if (string.IsNullOrWhiteSpace(container.Title))
        {
            container.Title = icon.Title;
        }

        if (string.IsNullOrWhiteSpace(container.Alt))
        {
            container.Alt = icon.Alt;
        }
    }

    private static void EnrichFromElement(WebElementData container, WebElementData element)
    {
        // Name is overwritten outright from an Input or TextArea source. Selected is OR'ed, so
        // once true it stays true.
        if (element.ElementType is UIElementType.Input or UIElementType.TextArea)
        {
            container.Name = element.Name;
            container.Selected |= element.Selected;
        }

        // override the anchor only if we don't have a strong anchor
        if (container.MainAutoAnchor is null)
        {
            // A container with no anchor adopts the source's anchors. The adopted anchor is
            // flagged as used, which the label promotion in CleanElements and CanMergeText both
            // check.
            container.MainAutoAnchor = element.MainAutoAnchor;
            container.AutoAnchors = element.AutoAnchors;

            if (container.MainAutoAnchor?.Anchor is not null)
            {
                container.MainAutoAnchor.Anchor.IsUsedAsAnchor = true;
            }
        }
        else if (element.MainAutoAnchor is not null && container.HasWeakAnchor() && element.HasStrongAnchor())
        {
            // A weak anchor on the container is replaced only by a strong one from the source.
            container.MainAutoAnchor = element.MainAutoAnchor;
            container.AutoAnchors = element.AutoAnchors;
        }

        if (container.DateTimeComponentType == DateTimeComponentType.None)
        {
            container.DateTimeComponentType = element.DateTimeComponentType;
        }

        if (container.DateTimeType == DateTimeType.None)
        {
            container.DateTimeType = element.DateTimeType;
        }

        if (string.IsNullOrWhiteSpace(container.MinDate))
        {
            container.MinDate = element.MinDate;
        }

        if (string.IsNullOrWhiteSpace(container.MaxDate))
        {
            container.MaxDate = element.MaxDate;
        }

        if (container.InputValue is null)
        {
            container.InputValue = element.InputValue;
            // InputValueSource changes to Enrichment only when a non-null value was actually
            // copied.
            container.InputValueSource = container.InputValue is not null ? InputValueSource.Enrichment : container.InputValueSource;
        }

        if (string.IsNullOrWhiteSpace(container.Placeholder))
        {
            container.Placeholder = element.Placeholder;
        }

        if (string.IsNullOrWhiteSpace(container.Title))
        {
            container.Title = element.Title;
        }

        if (string.IsNullOrWhiteSpace(container.HiddenLabel))
        {
            container.HiddenLabel = element.HiddenLabel;
        }

        if (string.IsNullOrWhiteSpace(container.AriaLabel))
        {
            container.AriaLabel = element.AriaLabel;
        }

        if (element.OptionsAsString is not null && container.OptionsAsString is null)
        {
            container.OptionsAsString = element.OptionsAsString;
        }

        // Keeps the higher of the two execution priorities.
        container.ExecutionPriority = Math.Max(container.ExecutionPriority, element.ExecutionPriority);

        container.ClickPointInfo ??= element.ClickPointInfo;
    }

    /// <summary>
    /// Finds the source child for a specific element and copies some relevant information to the element for enrichment purposes. <br/>
    /// e.g. For a container, it uses the input element's input & id properties.
    /// </summary>
    private void EnrichFromCandidates(DOMCache cache, WebElementData element, ISet<WebElementData> candidates)
    {
        if (element.IsIcon())
        {
            // Icon fields are copied only when the query yields an icon child from the candidates.
            var icon = cache.GetChildren(element, e => e.IsIcon() && candidates.Contains(e)).SingleOrDefaultSafe();
            if (icon is not null)
            {
                EnrichFromIcon(element, icon);
            }
        }

        if (element.IsInputElement())
        {
            // DOM-based inputs, apart from DOMFeatures ones, are never enriched.
            if (element.ElementTypeSource.IsDOMBased() &&
                element.ElementTypeSource != ElementTypeSource.DOMFeatures)
                return;

            // only containers can be enriched with inputs in order to keep consistency
            // e.g. DOM -> Framework overrides any enrichment, but DOMFeatures, DOMPattern, CVPattern based native inputs can
            if (element.IsNativeInputByTag())
                return;

            // Searches downward from the element first. When no source is found, it climbs to the
            // parent while the parent is less than twice the element's height and width. For
            // example, a 200x40 element climbs into a 210x50 parent but stops at a 200x90 one,
            // because 90 >= 80.
            var target = element;
            while (true)
            {
                // Only excluded candidates are searched, and the element itself is skipped.
                var children = cache.GetChildren(target, f => f.IsInputElement() && f != element && candidates.Contains(f)).ToArray();
                _logger?.Debug?.Write($"Found children for enrichment: {children.Length}. ElementId: '{element.ElementExtractionId}'");
                // A visible input is preferred; a hidden-by-type input is the fallback.
                var inputChildren = children.Where(f => f.ElementTypeSource.IsDOMOrFrameworkOrPatternBased()).ToList();

                // prioritize more detailed inputs
                var source = inputChildren.Where(e => !e.IsHiddenByType()).SingleOrDefaultSafe()
                             ?? inputChildren.SingleOrDefaultSafe();

                if (source is null)
                {
                    // Children exist but none gives a single usable source. Climbing further could
                    // pick an unrelated input, so the search stops.
                    if (children.Length != 0)
                    {
                        _logger?.Warning?.Write("Children found without a valid source child for enrichment.");
                        break;
                    }

                    if (!cache.TryGetParent(target, out var parent) ||
                        parent.AbsoluteRegion.Height >= element.AbsoluteRegion.Height * 2 || parent.AbsoluteRegion.Width >= element.AbsoluteRegion.Width * 2)
                    {
                        break;
                    }

                    target = parent;
                    continue;
                }

                if (IsValidInputCandidateForEnrichment(element, source))
                {
                    _logger?.Debug?.Write($"Found source child for enrichment. ElementId: '{source.ElementExtractionId}'");
                    EnrichFromElement(element, source);
                }
                // The loop ends after at most one enrichment.
                break;
            }
        }
    }

    /// <summary>
    /// Enrichment is only done on input types that are on the same hierarchy.
    /// </summary>
    private static bool IsValidInputCandidateForEnrichment(WebElementData container, WebElementData candidate)
    {
        // For example, a Date container accepts a Time candidate, and an Input accepts a TextArea.
        // An Input container rejects a Date candidate.
        if (container.ElementType == candidate.ElementType)
            return true;

        if (container.ElementType is UIElementType.Date or UIElementType.Time or UIElementType.DateTime)
        {
            return candidate.ElementType is UIElementType.Date or UIElementType.Time or UIElementType.DateTime;
        }

        if (container.ElementType is UIElementType.Input or UIElementType.TextArea)
        {
            return candidate.ElementType is UIElementType.Input or UIElementType.TextArea;
        }

        return false;
    }

    private static bool IsRelevantElement(WebElementData e, AnalysisRequest request)
    {
        // Buttons and icons count as relevant only when full extraction is enabled.
        return e.IsInputOrInputComponentElement() || e.IsTableElement() || (request.EnableFullExtraction && e.IsButtonElement()) || (request.EnableFullExtraction && e.IsIcon());
    }

    private static bool IsRelevantForAutoAnchoring(WebElementData e, AnalysisRequest request)
    {
        // Buttons always qualify for auto-anchoring, even without full extraction.
        return IsRelevantElement(e, request) || e.IsButtonElement();
    }

    /// <summary>
    /// Checks whether the child text can be merged into the parent element, under certain circumstances
    /// </summary>
    private static bool CanMergeText(WebElementData parent, WebElementData child, AnalysisRequest request)
    {
        // The rejections are checked in order, and any one stops the merge. Only then can a label
        // or legend parent accept any remaining child. Other parents accept only inline children.
        if (child.ContainsHiddenText)
        {
            return false;
        }

        if (child.IsLabelByTag() || child.IsLegendByTag())
        {
            return false;
        }

        // child is used as an anchor, so it shouldn't be merged
        if (child.IsUsedAsAnchor)
        {
            return false;
        }

        if (child.IsHidden && !string.IsNullOrWhiteSpace(child.InnerText))
        {
            return false;
        }

        if (IsRelevantElement(child, request))
        {
            return false;
        }

        if (parent.IsLabelByTag() ||
            parent.IsLegendByTag())
        {
            return true;
        }

        return child.IsInlineElement();
    }

    private IUiNodeX GetUiNodeXFromRegion(IUiNodeX node, Rectangle clippingRegion)
    {
        // The clipping region is applied to the clone returned by _driverService, not to the
        // passed node. The method returns null when the clone is null.
        var uiNodeX = _driverService.Clone(node);
        if (uiNodeX is null)
        {
            return null;
        }

        _driverService.SetClippingRegion(uiNodeX, clippingRegion);
        return uiNodeX;
    }

    #endregion
}
