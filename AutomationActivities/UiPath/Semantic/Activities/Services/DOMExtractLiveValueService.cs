/*
 * Reads the current value and field state of a previously extracted schema element from the live
 * browser page. Browser input, textarea and select elements are read directly through the driver
 * when no field state is requested. Any other element starts a new DOM extraction scoped to the
 * element's context node, with anchors rebuilt from its stored anchor data. The freshly extracted
 * elements are then searched for the one that matches the original. Failures return a failed
 * result whose state tells "Unknown" (no browser, extraction error) from "Missing" (no context
 * node, no match).
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using System;
using System.Diagnostics;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

internal class DOMExtractLiveValueService : IDOMExtractLiveValueService
{
    private readonly IDOMExtractorService _domExtractorService;
    private readonly IDriverService _driverService;
    private readonly ITaggedLogger _logger;

    public DOMExtractLiveValueService(IDOMExtractorService domExtractorService, IDriverService driverService, ITaggedLoggerFactory loggerFactory)
    {
        _domExtractorService = domExtractorService;
        _driverService = driverService;
        _logger = loggerFactory.Create<DOMExtractLiveValueService>();
    }

    public async Task<FieldValueDetails> ExtractAsync(DomExtractLiveValueRequest request, CancellationToken token)
    {
        // Live extraction is limited to browser elements, so a request with no browser type fails
        // at once.
        if (request.BrowserType == NBrowserType.None)
        {
            _logger.Error?.Write($"Cannot determine live value for non-browser elements");
            return FieldValueDetails.Failed(FieldState.Unknown);
        }

        var sw = Stopwatch.StartNew();

        var schemaElement = request.Element;
        var rawElement = schemaElement.RawElement;
        // Fast path: the native text of a form control can be read straight from its node, with no
        // re-extraction. It is used only when field state is not requested, and the state returned
        // is the one cached on the element.
        if (rawElement is DOMRawUiNodeElement domRawUiNodeElement && !request.ExtractFieldState &&
            (domRawUiNodeElement.DOMElement.IsInputByTag() ||
             domRawUiNodeElement.DOMElement.IsTextAreaByTag() ||
             domRawUiNodeElement.DOMElement.IsSelectByTag()))
        {
            var text = _driverService.GetAttribute<string>(domRawUiNodeElement.Node, UiNodeAttribute.Text);
            return FieldValueDetails.Valid(domRawUiNodeElement.FieldState, text);
        }

        // Every later step needs the context node as the root of the new extraction.
        if (rawElement is not RawUiNodeElement rawNodeElement || rawNodeElement.ContextNode == default)
        {
            _logger.Error?.Write($"No schema context node, cannot determine live value");
            return FieldValueDetails.Failed(FieldState.Missing);
        }

        var indicateData = new IndicateElementData
        {
            Node = rawNodeElement.ContextNode,
            BrowserType = request.BrowserType,
        };

        // May be null when the element is neither a radio group member nor carries a node anchor.
        var elementsAnchorData = GetAnchorsData(rawNodeElement);

        // A with-expression copies the recovery cache and only swaps in the new anchor data. A
        // null cache stays null.
        var recoveryCache = request.RecoveryCache == null ? null : request.RecoveryCache with
        {
            ElementsAnchorData = elementsAnchorData,
        };

        // Most detection features are off, which keeps the extraction narrow. Elements are matched
        // with the Similar mode, and field states are extracted only when the caller asked for
        // them.
        var extractDomRequest = new ExtractDOMRequest
        {
            IndicateData = indicateData,
            RecoveryCache = recoveryCache,
            DebuggerScope = request.DebuggerScope,
            EnableCVElementDetection = false,
            EnableTopLayerDetection = false,
            EnableContextNodesCollection = false,
            EnableFormRootNodesCollection = false,
            EnableDOMRelationsAnchors = false,
            EnableGeometricAnchors = false,
            ExtractionNodeType = DOMExtractionNodeType.Element,
            FrameworkType = rawNodeElement.FrameworkType,
            FrameworkVarint = rawNodeElement.FrameworkVariant,
            ElementDefinitionMatchMode = ElementDefinitionMatchMode.Similar,
            EnableFieldStateExtraction = request.ExtractFieldState,
        };

        ISchemaElement[]? schemaElements;
        try
        {
            // Any exception here, cancellation included, is logged and turned into an Unknown
            // failure instead of being thrown.
            var schema = await _domExtractorService.GetSchemaAsync(extractDomRequest, token);

            schemaElements = schema.GetElements()?.ToArray();
        }
        catch (Exception e)
        {
            _logger.Exception(e);
            _logger.Info?.Write($"Exception while extracting live value: {e.Message}");
            return FieldValueDetails.Failed(FieldState.Unknown);
        }

        // Elapsed time is logged only when a target is found, since the failure paths return
        // earlier.
        var targetSchemaElement = FindLiveTargetElement(schemaElement, schemaElements);
        if (targetSchemaElement == null)
        {
            _logger.Error?.Write($"Did not find live target element, cannot determine live value");
            return FieldValueDetails.Failed(FieldState.Missing);
        }

        sw.Stop();
        _logger.Info?.Write($"Extracting live value took: {sw.ElapsedMilliseconds}ms");

        // Stays Unknown when the matched element has no raw UI node element to take a state from.
        var fieldState = FieldState.Unknown;
        if (targetSchemaElement.TryGetRawUiNodeElement(out var newRawUiNodeElement))
        {
            fieldState = newRawUiNodeElement.FieldState;
        }

        return FieldValueDetails.Valid(fieldState, targetSchemaElement.Value);
    }

    /// <summary>
    /// Builds the anchor descriptions that DOMAnchor2Service uses to reattach labels to inputs. A
    /// radio button group yields one entry per member that has both an area and an anchor area,
    /// with the member's label as the anchor text. A single element yields one entry from its own
    /// node anchor. Any other case returns null.
    /// </summary>
    private static ElementAnchorData[]? GetAnchorsData(IRawUiNodeElement rawNodeElement)
    {
        if (rawNodeElement.GroupInfo is RadioButtonGroupInfo groupInfo)
        {
            IGroupElementInfo[] groupElements = groupInfo.Elements
                .Where(item => item.Element.Anchor?.NodeAnchor?.Area != null && item.Element?.Area != null)
                .ToArray();

            if (groupElements.Any() is false)
            {
                return null;
            }

            return groupElements.Select(item =>
                    new ElementAnchorData
                    {
                        TargetArea = item.Element.Area,
                        AnchorArea = item.Element.Anchor.NodeAnchor.Area,
                        AnchorText = item.Label,
                    })
                .ToArray();
        }

        // Unlike the group branch, this branch does not check the areas for null, so null areas
        // can be copied into the entry.
        if (rawNodeElement.Anchor?.NodeAnchor != null)
        {
            return new[]
            {
                new ElementAnchorData
                {
                    TargetArea = rawNodeElement.Area,
                    AnchorArea = rawNodeElement.Anchor.NodeAnchor.Area,
                    AnchorText = rawNodeElement.Anchor.NodeAnchor.Text,
                },
            };
        }

        return null;
    }

    /// <summary>
    /// Finds the live element that corresponds to the original, in three tiers. The first tier is a
    /// candidate with the same RawKey, as chosen by SingleOrDefaultSafe. The second applies when
    /// exactly one element came back and it has the same element type. The third picks the unique
    /// candidate that shares the most anchor texts with the original.
    /// </summary>
    private static ISchemaElement? FindLiveTargetElement(ISchemaElement schemaElement, ISchemaElement[]? elements)
    {
        if (elements == null)
        {
            return null;
        }

        ISchemaElement? e = elements.SingleOrDefaultSafe(e => e.RawKey == schemaElement.RawKey);
        if (e != null)
        {
            return e;
        }

        // A single extracted element of the same type is taken even when its key differs.
        if (elements.Length is 1 && elements[0].RawElement.ElementType == schemaElement.RawElement.ElementType)
        {
            return elements[0];
        }

        var targetElement = schemaElement.RawElement as RawUiNodeElement;

        // Example: the original has anchors "Name" and "Email", A shares both and B shares
        // "Email". The groups are 2:{A} and 1:{B}, so A is picked. If A and B both shared two
        // anchors, the top group would hold two elements and the result would be null.
        var group = elements.Select(e => new { Element = e, CommonAnchorsCount = CountMatchingAnchors(e, targetElement!) })
            .GroupBy(e => e.CommonAnchorsCount)
            .MaxBy(g => g.Key);

        // A top group whose count is 0 means no anchor text matched at all, so it is rejected even
        // when it holds a single element.
        if (group?.Count() is 1 && group.First().CommonAnchorsCount > 0)
        {
            return group.First().Element;
        }

        return null;
    }

    /// <summary>
    /// Counts the original's anchors whose ContentText occurs among the candidate's anchors. Each
    /// original anchor counts at most once, but two anchors with the same text count twice. A
    /// candidate that is not a RawUiNodeElement scores 0.
    /// </summary>
    private static int CountMatchingAnchors(ISchemaElement element, RawUiNodeElement targetNodeElement)
    {
        if (element.RawElement is not RawUiNodeElement crtNodeElement)
        {
            return 0;
        }

        var count = 0;
        foreach (var crtAnchor in targetNodeElement.Anchors)
        {
            if (crtNodeElement.Anchors.Any(a => a.ContentText == crtAnchor.ContentText))
            {
                count++;
            }
        }

        return count;
    }
}
