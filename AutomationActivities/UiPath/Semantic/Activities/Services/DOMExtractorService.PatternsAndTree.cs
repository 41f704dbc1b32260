/*
 * Part of the DOM extractor's pipeline. It loads pattern rules for the detected frameworks, or the
 * generic rules when none are reported, and applies them to the DOM cache. A set of tree passes
 * then enrich node elements in place: date/time detection, context nodes, form root nodes,
 * value-based combobox anchors, relation anchors and radio-to-checkbox promotion. Static helpers
 * choose which raw elements, schema elements and tables are emitted, and classify a web element's
 * UI type from DOM signals in a fixed order of precedence.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Shared.Patterns;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using Point = System.Drawing.Point;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Utils;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Enums;
using System.Collections.Concurrent;

namespace UiPath.Semantic.Activities.Services
{
    internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
    {
        private async Task<IEnumerable<PatternsCollection>> GetPatternRules(DOMCache cache, AnalysisRequest request, CancellationToken token)
        {
            // A missing FrameworkHandler and a handler that returns null keys both leave this
            // null, and both lead to the generic-only branch below.
            var frameworkPatterns = request.FrameworkHandler?.GetFrameworkPatternKeys(cache);
            var frameworkInfoType = request.FrameworkHandler?.GetFrameworkInfoType();

            var patternsCollection = new List<PatternsCollection>();
            // Created fresh on each call and handed only to the include resolution step, so
            // nothing in it carries over between extractions.
            var graphDependency = new GraphDependency<ServerConfigurationPatternsKey>();

            // if no framework detected, only generic pattern should be applied
            if (frameworkPatterns == null)
            {
                var genericPatternsCollection = await _rulesManager.GetPatternsAsync(ServerConfigurationPatternsKey.GenericPatterns, null, token);
                if (genericPatternsCollection is not null)
                {
                    patternsCollection.Add(genericPatternsCollection);
                }
            }
            else
            {
                // else the patterns of all the detected frameworks should be applied
                patternsCollection.AddRange(
                    await Task.WhenAll(frameworkPatterns.Select(async k =>
                    {
                        // Keys are fetched concurrently, and Task.WhenAll returns the results in
                        // the same order as the keys, so the collection order follows the
                        // framework key order.
                        return await _rulesManager.GetPatternsAsync(k, frameworkInfoType, token);
                    })));
            }

            // A framework lookup can yield null, so nulls are dropped before includes are
            // resolved; the list may end up empty.
            patternsCollection = patternsCollection.Where(p => p != null).ToList();

            // include all the @include patterns
            await _rulesManager.GetIncludedPatterns(patternsCollection, graphDependency, _domFrameworkService.GetExtractorService, token);

            return patternsCollection;
        }

        /// <summary>
        /// Runs the pattern service over the cache with rules and options built from the request.
        /// </summary>
        private async Task FillElementByPatternsAsync(DOMCache cache, AnalysisRequest request, IUiNodeX rootNode, CancellationToken token)
        {
            try
            {
                // Built from the request's web attributes and passed in the options alongside the
                // resolved rules, root node and session id.
                var extraAttributesIndex = new WebElementDataExtraAttributesIndexes(request.WebAttributes);
                var options = new ApplyPatternsOptions(
                    await GetPatternRules(cache, request, token),
                    extraAttributesIndex,
                    rootNode,
                    request.SessionId);

                await _patternService.ApplyAsync(cache, options);
            }
            catch (Exception e) when (e is not DevUnsupportedPatternException)
            {
                // Other failures are reported without awaiting and then swallowed, so a pattern
                // error does not stop extraction. DevUnsupportedPatternException is excluded by
                // the filter and propagates to the caller.
                _telemetryService.SendExceptionAsync(e).DoNotAwait();
            }
        }

        /// <summary>
        /// Only inputs without a date format yet are considered. Component detection runs first,
        /// and only when no date/time type is set; if it finds nothing, or a type was already set,
        /// date detection from the label is tried instead.
        /// </summary>
        private void CollectDateTimeElements(DOMTree tree)
        {
            var inputNodes = tree.GetNodes().Where(f => f.Element.IsInput() && f.Element.DateTimeInfo?.FormatInfo == null);

            foreach (var inputNode in inputNodes)
            {
                if (inputNode.Element.ElementType is UIElementType.CheckBox or UIElementType.Radio)
                    continue;

                // A null DateTimeInfo is treated the same as an unset type, so such inputs still
                // get component detection.
                if ((inputNode.Element.DateTimeInfo?.Type ?? default) == default && TryCollectDateTimeComponentElement(inputNode))
                    continue;

                TryCollectDateTimeDateElement(inputNode);
            }
        }

        /// <summary>
        /// Sets each element's ContextNode. When the element has a node anchor, the context is the
        /// common parent of the element, or its group parent, and that anchor. Otherwise, when a
        /// text anchor exists, the context is the immediate parent.
        /// </summary>
        private void CollectContextNodes(DOMTree tree)
        {
            var nodes = tree.GetNodes();

            foreach (var node in nodes)
            {
                // Starts as the node itself and is replaced by the tree node of its group parent
                // when that parent is found in the tree. The text-anchor check further down reads
                // the anchor of this node, not the original one.
                var domNode = node;

                // Find common parent if it exists
                if (node.Element.TryGetGroupParent(out var group) && group is DOMRawUiNodeElement groupElement && tree.TryGetById(groupElement.Id, out var commonParent))
                    domNode = commonParent;

                // Try assign a content node for anchor as the common parent between them
                if (node.Element.Anchor?.NodeAnchor is DOMRawUiNodeElement raw && tree.GetById(raw.Id) is var anchor)
                {
                    // ContextNode is set only when a common parent with an element is found;
                    // otherwise it is left unchanged.
                    if (new[] { domNode, anchor }.TryFindCommonParent(out var contentNode) && contentNode?.Element != null)
                        node.Element.ContextNode = contentNode.Element.Node;

                    // The `is var` pattern above always matches, so any raw-element node anchor
                    // ends processing here, and the text-anchor rule is never applied to such
                    // nodes, even when no common parent was found.
                    continue;
                }

                // Try assign a content node for anchor as the immediate parent
                if (domNode.Element.Anchor?.TextAnchor != null)
                   node.Element.ContextNode = domNode.GetParent()?.Element?.Node;
            }
        }

        /// <summary>
        /// Collects the property <see cref="DOMRawUiNodeElement.FormRootNode"/> for all input elements.
        /// </summary>
        private void CollectFormRootNodes(DOMTree tree)
        {
            // Heuristic: walk upward from the input's parent, stopping before the root. The first
            // ancestor that has at least two inputs among its flat non-container children, with
            // those children covering at most 70% of its area, becomes the form root.
            var inputElements = tree.GetNodes().Where(e => e.Element.IsInput()).ToList();

            foreach (var node in inputElements)
            {
                DOMTreeNode parent;
                // When the input's direct parent is the root, the loop body never runs and the
                // error below is logged.
                for (parent = node.GetParent(); !parent.IsRoot; parent = parent.GetParent())
                {
                    var children = parent.GetFlatNonContainerChildren();
                    var inputsChildrenCount = children.Where(f => f.Element.IsInput()).ToArray().Length;
                    // Example: children with areas 300, 200 and 150 sum to 650; with a parent area
                    // of 1000 the ratio is 0.65, so a parent with two or more input children
                    // qualifies.
                    var sumOfChildrenAreas = children.Aggregate(0d, (area, child) => area + child.Element.Area.Area());
                    var parentArea = parent.Element.Area.Area();
                    // With a zero parent area the double division gives infinity or NaN, and both
                    // fail the <= 0.7 test, so that ancestor is skipped.
                    var areasRatio = sumOfChildrenAreas / parentArea;

                    if (inputsChildrenCount >= 2 && areasRatio <= 0.7)
                    {
                        node.Element.FormRootNode = parent.Element?.Node;
                        break;
                    }
                }

                // No qualifying ancestor leaves FormRootNode null; this is logged and the loop
                // moves on.
                if (node.Element.FormRootNode == null)
                    _logger.Error?.Write($"Could not collect form root node with id {node.Id}");
            }
        }

        private void TryCollectDateTimeDateElement(DOMTreeNode node)
        {
            // The format is derived only from the anchor's content text, which is null when there
            // is no anchor.
            SemaDateTimeFormatInfo formatInfo = _domDateTimeService.GetDateFormatFromLabel(node.Element.Anchor?.ContentText);

            if (formatInfo is null)
                return;

            // Both the DOM element fields and DateTimeInfo are set, so the two views stay
            // consistent. Component is None because this marks a whole date.
            node.Element.DOMElement.DateTimeType = DateTimeType.Date;
            node.Element.DOMElement.DateFormat = formatInfo.Format;
            node.Element.DateTimeInfo = new DateTimeInfo(DateTimeType.Date, DateTimeComponentType.None, formatInfo, true);
        }

        /// <summary>
        /// Resolves the component type from three sources in order: the element value, the text
        /// anchor, then the node anchor's text. The first non-default result wins, and false is
        /// returned when all three fail.
        /// </summary>
        private bool TryCollectDateTimeComponentElement(DOMTreeNode node)
        {
            var domElementType = _domDateTimeService.GetComponentTypeByValue(node.Element.Value);

            if (domElementType == default)
                domElementType = _domDateTimeService.GetComponentTypeByValue(node.Element.Anchor?.TextAnchor);


            if (domElementType == default)
                domElementType = _domDateTimeService.GetComponentTypeByValue(node.Element.Anchor?.NodeAnchor?.Text);

            if (domElementType == default)
                return false;

            // These fields are assigned before GetDateFormat runs, so it receives the DOM element
            // with its component type already set.
            node.Element.DOMElement.DateTimeType = DateTimeType.Component;
            node.Element.DOMElement.DateTimeComponentType = domElementType;

            var formatInfo = _domDateTimeService.GetDateFormat(node.Element.DOMElement, node.Element.WebContextData);
            // The format may be null here; the element is still marked as a component and true is
            // returned.
            node.Element.DOMElement.DateFormat = formatInfo?.Format;

            node.Element.DateTimeInfo = new DateTimeInfo(DateTimeType.Component, domElementType, formatInfo, true);

            return true;
        }

        /// <summary>
        /// Gives label-tag elements with blank inner text the text of the main auto-anchor of their
        /// icon child. Labels for which SingleOrDefaultSafe returns no icon are left as they are.
        /// The assigned text can be null when the icon has no main anchor.
        /// </summary>
        private static void FillImageLabelText(DOMCache cache, DOMExtractorConfig config)
        {
            cache.Elements.Where(e => e.IsLabelByTag() && string.IsNullOrWhiteSpace(e.InnerText)).ForEach(e =>
            {
                var icon = cache.GetChildren(e, child => child.IsIcon()).SingleOrDefaultSafe();

                if (icon == null)
                    return;

                e.InnerText = GetAutoAnchors(icon, cache, config).MainAnchor?.Text;
            });
        }

        private static void PromoteRadioButtonsToCheckboxesIfNeeded(DOMTree tree)
        {
            // Radios without group info whose type came from the element definition become
            // checkboxes, with the source changed to Hierarchy. The selection is materialised
            // first, so it is fixed before any element type is changed.
            tree.GetNodes().Where(f => f.Element.ElementType == UIElementType.Radio && f.Element.GroupInfo is null && f.Element.ElementTypeSource == ElementTypeSource.ElementDefinition).ToArray().ForEach(e =>
            {
                e.Element.ElementType = UIElementType.CheckBox;
                e.Element.ElementTypeSource = ElementTypeSource.Hierarchy;
            });
        }

        /// <summary>
        /// Gives keyless comboboxes that have a value a main auto-anchor of type Value.
        /// </summary>
        private static void CollectAutoAnchorFromValue(DOMTree tree)
        {
            var elements = tree.GetNodes().Select(f => f.Element).ToArray();

            foreach (var element in elements)
            {
                var key = element.GetKey();

                // currently only applied for combobox because breaks other element types
                if (string.IsNullOrWhiteSpace(key) && element.ElementType == UIElementType.ComboBox && !string.IsNullOrWhiteSpace(element.Value))
                {
                    //Allow dropdowns to be anchored by first option
                    if (element.DOMElement.IsNativeInputByTag() && !string.IsNullOrWhiteSpace(element.DOMElement.OptionsAsString))
                    {
                        // Example: with options "Select..." and "A" and the value "Select...", the
                        // value is cleared and the anchor text is "Select...". With the value "A",
                        // the value is kept and the anchor is still "Select...".
                        var firstOption = element.DOMElement.GetOptions().FirstOrDefault();

                        // When no option can be read, a native dropdown gets no value anchor at
                        // all, even though it has a value.
                        if (firstOption != null)
                        {
                            //Only remove value for anchor if its the first option, do not anchor by anything other than the first option
                            if (element.Value == firstOption)
                            {
                                element.Value = null;
                            }

                            element.DOMElement.MainAutoAnchor = new DOMAutoAnchor
                            {
                                AnchorType = DOMAutoAnchorType.Value,
                                Text = firstOption
                            };
                        }
                    }
                    else // all other elements are handled here
                    {
                        // For non-native comboboxes, or native ones without an options string, the
                        // current value itself becomes the anchor text.
                        element.DOMElement.MainAutoAnchor = new DOMAutoAnchor
                        {
                            AnchorType = DOMAutoAnchorType.Value,
                            Text = element.Value
                        };
                    }

                }
            }
        }

        /// <summary>
        /// The base set keeps ungrouped elements and group reference elements, and can drop images.
        /// Highlighting or full extraction returns that whole set. Otherwise the result is the
        /// schema elements' raw elements, their labels and any base element carrying an extracted
        /// table. Concat does not remove duplicates, and the image filter does not apply to the
        /// schema raw elements.
        /// </summary>
        private static IEnumerable<IRawElement> GetSchemaRawElements(DOMRawUiNodeElement[] elements, SchemaElement[] schemaElems, DOMSettings settings)
        {
            var allRawElements = elements.Where(e => e.GroupInfo == null || e.IsGroupRefElement);

            if (settings.HighlightOnlyRelevantElements)
                allRawElements = allRawElements.Where(e => e.ElementType != UIElementType.Image);

            if (settings.HighlightElements || settings.EnableFullExtraction)
                return allRawElements;
            else
                return schemaElems.Select(e => e.RawElement)
                                  .Concat(schemaElems.Where(e => e.RawLabel is not null).Select(e => e.RawLabel))
                                  .Concat(allRawElements.Where(e => e.DOMElement?.ExtractedTable is not null));
        }

        /// <summary>
        /// Keeps elements that pass the schema input check, builds schema elements offset by
        /// areaOffset, and drops those whose key is null or whitespace.
        /// </summary>
        private static SchemaElement[] GetSchemaElements(DOMRawUiNodeElement[] elements, DOMSettings settings, Point areaOffset)
        {
            return elements
                .Where(e => IsValidInputElementForSchema(e, settings))
                .Select(e => SchemaElementBuilder.From(e, areaOffset))
                .Where(e => !string.IsNullOrWhiteSpace(e.Key))
                .ToArray();
        }

        private static SchemaElementTable[] GetSchemaTables(DOMRawUiNodeElement[] elements, Point areaOffset)
        {
            return elements
                .Where(e => e.DOMElement.IsTableElement())
                .Select(e =>
                {
                    // A conversion that returns null is dropped by WhereNotNull below. Only
                    // non-null tables get bounds shifted by areaOffset.
                    var schemaTable = e.DOMElement.ExtractedTable.ToSchemaElementTable(e);

                    if (schemaTable != null)
                        schemaTable.Bounds = e.Area.OffsetWith(areaOffset);

                    return schemaTable;
                })
                .WhereNotNull()
                .ToArray();
        }

        /// <summary>
        /// An element qualifies when its type is an input type and it is either ungrouped or the
        /// group's reference element, so other group members do not appear in the schema.
        /// </summary>
        private static bool IsValidInputElementForSchema(DOMRawUiNodeElement element, DOMSettings settings)
        {
            if (!element.ElementType.IsInputElement())
                return false;

            if (element.GroupInfo != null && !element.IsGroupRefElement)
                return false;


            return true;
        }

        private static void CollectAnchorsFromRelations(IEnumerable<DOMRelation> relations, DOMExtractorConfig config)
        {
            // For each relation with a target that may use relation anchors, takes the first
            // anchor from GetAnchorsByScore. It marks that anchor as used and adds it as a main
            // anchor of type Relations. Relations whose anchor is missing, has no DOM element, or
            // is the target itself are skipped.
            relations.ForEach(r =>
            {
                if (r.Target == null)
                    return;

                //Avoid anchoring Checkbox/Radio elements by generic anchors
                if (!CanUseRelationAnchor(r.Target, config, r.Target.ElementType))
                    return;

                var anchor = r.GetAnchorsByScore().FirstOrDefault();

                if (anchor?.DOMElement == null)
                    return;

                if (anchor == r.Target) //make sure we don't anchor with ourselves
                    return;

                anchor.DOMElement.IsUsedAsAnchor = true;
                r.Target.AddMainAnchor(new AutoAnchorDescriptor(anchor, AutoAnchorType.Relations));
            });
        }

        private static bool CanUseRelationAnchor(DOMRawUiNodeElement element, DOMExtractorConfig config, UIElementType elementType)
        {
            // Relation anchors are allowed whenever the element's existing anchor is not strong.
            if (!element.Anchor.IsStrongAnchor())
                return true;

            if (elementType == UIElementType.CheckBox)
            {
                var text = element.Anchor?.ContentText;

                // With a strong anchor, only a checkbox whose anchor text is a configured yes/no
                // label may still use relation anchors; for example " Yes " is matched as "yes".
                if (!string.IsNullOrWhiteSpace(text) && config.CheckboxData.YesNoLabels.Contains(text.Trim().ToLower()))
                    return true;
            }
            return false;
        }

        private static bool TryGetElementTypeByDOM(DOMCache cache, WebElementData el, AnalysisRequest request, out UIElementType elType, out ElementTypeSource elTypeSource)
        {
            // The source defaults to DOM and is changed only when the type comes from DOM
            // features.
            elTypeSource = ElementTypeSource.DOM;
            elType = default;

            // File inputs are not typed here; false is returned so the type is resolved elsewhere.
            if (el.IsInputFile())
                return false;

            if (el.IsTextNode)
            {
                elType = UIElementType.TextBlock;
                return true;
            }

            if (el.IsContentEditable)
            {
                elType = UIElementType.Edit;
                return true;
            }

            // DOM features are checked before icon hashes and the tag/type mapping, so a
            // feature-based match takes precedence over both.
            if (TryGetElementTypeByDOMFeatures(cache, el, request, out elType))
            {
                elTypeSource = ElementTypeSource.DOMFeatures;
                return true;
            }

            if (!string.IsNullOrWhiteSpace(el.IconHash))
            {
                elType = UIElementType.Icon;
                return true;
            }

            // The tag and type mapping is the last resort; a default result means no mapping, and
            // false is returned.
            elType = UiRole.GetWebUIElementType(el.Tag, el.Type);
            if (elType != default)
                return true;

            return false;
        }

        private static bool TryGetElementTypeByDOMFeatures(DOMCache cache, WebElementData el, AnalysisRequest request, out UIElementType elType)
        {
            // The element's own features are checked before its parent's.
            if (TryGetElementTypeByOwnDOMFeatures(cache, el, request, out elType))
            {
                return true;
            }
            if (TryGetElementTypeByParentDOMFeatures(cache, el, out elType))
            {
                return true;
            }
            return false;
        }

        private static bool TryGetElementTypeByOwnDOMFeatures(DOMCache cache, WebElementData el, AnalysisRequest request, out UIElementType elType)
        {
            elType = default;

            var elFeatures = el.GetFeatures();

            // A C# string switch compares ordinally, so roles match only in these exact lowercase
            // forms. In the checkbox case, the when clause applies to both "checkbox" and
            // "switch".
            switch (el.AriaRole)
            {
                case "combobox" when el.IsInputByTag():
                    elType = UIElementType.ComboBox;
                    return true;

                case "radio" when (elFeatures.HasFlag(DOMFeatures.Checkable) || elFeatures.HasFlag(DOMFeatures.Selectable)):
                    elType = UIElementType.Radio;
                    return true;
                case "checkbox" or "switch" when (elFeatures.HasFlag(DOMFeatures.Checkable) || elFeatures.HasFlag(DOMFeatures.Selectable)):
                    elType = UIElementType.CheckBox;
                    return true;
                case "listbox" when IsValidListBoxByDOMFeatures(cache, el, elFeatures):
                    elType = UIElementType.ComboBox;
                    return true;
            }

            // Reached for any role that did not return above, including roles whose when condition
            // failed.
            if (IsButtonElementTypeByDOMFeatures(el, elFeatures))
            {
                elType = UIElementType.Button;
                return true;
            }

            return false;
        }

        private static bool TryGetElementTypeByParentDOMFeatures(DOMCache cache, WebElementData el, out UIElementType elType)
        {
            elType = default;

            // An input-tag element inside a parent whose role marks it as a combobox is typed as
            // that combobox.
            if (el.IsInputByTag() && cache.TryGetParent(el, out var parentElementData) && parentElementData.IsComboboxByRole())
            {
                elType = UIElementType.ComboBox;
                return true;
            }

            return false;
        }
    }
}
