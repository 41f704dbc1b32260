/*
 * Shared pipeline for SAP extractors that turns a per-element SAP type attribute into UI element
 * types, labels and ignore flags. UpdateElementsAsync first reads the attribute named by the match
 * data for all elements in one driver call. It then maps each value through MatchingAttributes,
 * marks label elements and fetches their visible text, clears text on non-leaf Text elements, and
 * calls the PostProcessElementUpdate hook. Finally, unless full extraction is enabled, it ignores
 * elements of hidden types. The id-to-type map is kept in ElementTypes for subclasses, while
 * Configuration is set by the caller; table extraction and post-processing do nothing here unless
 * overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Frameworks.SAP.Contracts;
using UiPath.Semantic.Activities.Frameworks.SAP.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Services;

internal abstract class SAPBaseExtractor : ISAPExtractor
{
    protected ITaggedLogger Logger { get; }

    protected SAPBaseExtractor(IDriverService driverService, ITaggedLoggerFactory loggerFactory)
    {
        Logger = loggerFactory.Create<SAPBaseExtractor>();
        DriverService = driverService;
    }

    /// <summary>
    /// Maps ElementExtractionId to the raw SAP type value (null when empty); it is replaced on
    /// every UpdateElementsAsync call and is readable by subclasses in the hooks that run
    /// afterwards.
    /// </summary>
    protected Dictionary<string, string> ElementTypes { get; private set; }
    protected IDriverService DriverService { get; }

    public SapConfiguration Configuration { get; set; }

    public virtual async Task UpdateElementsAsync(DOMCache cache, WebElementData[] elements, SapMatchData matchData, DOMExtractorOptions options, CancellationToken token)
    {
        if (matchData == null)
            return;

        // Because the seed is an empty string, ids 1 and 2 are logged as ", 1, 2".
        Logger.Verbose?.Write("ELEMENTS: " + elements.Aggregate("", (s, data) => s + ", " + data.ElementExtractionId));

        // Collect the SAP field types for the DOM.
        ElementTypes = await ExtractElementTypes(elements, matchData);

        // Assign element types to the WebElementData of the cache based on the collected SAP attributes
        elements.ForEach(el =>
        {
            // Only a successful mapping to a UI type marks the source as Framework; elements with
            // an unmapped SAP value still get FrameworkInfo but keep their previous source.
            if (TryUpdateElement(el, matchData, ElementTypes))
                el.ElementTypeSource = ElementTypeSource.Framework;
        });

        // Recognize all label elements and update element types.
        await InitializeLabels(cache, matchData, ElementTypes);

        // Text is extracted from label elements differently then Rpa Technologies, thus INNER_TEXT attribute is not set.
        cache.Elements
            .Where(e => !e.IsLabelByTag())
            .Where(e => !e.IsLeaf)
            .Where(e => e.ElementType == UIElementType.Text)
            .ForEach(e =>
            {
                // This pass runs over the whole cache, not only this extractor's elements, and it
                // runs after InitializeLabels has set Tag on the label elements.
                e.InnerText = null;
                e.ElementType = UIElementType.Unknown;
            });

        await PostProcessElementUpdate(cache, elements, token);

        // With full extraction enabled, elements of hidden SAP types stay in the result.
        if (!options.EnableFullExtraction)
        {
            IgnoreInvalidFields(cache, elements, ElementTypes, matchData);
        }
    }

    /// <summary>
    /// By default no tables are extracted; subclasses override this to add their own.
    /// </summary>
    public virtual Task ExtractTablesAsync(DOMCache cache, WebElementData[] elKvpValue, bool isSource, SapMatchData matchData, CancellationToken token) => Task.CompletedTask;

    protected virtual Task PostProcessElementUpdate(DOMCache cache, WebElementData[] elements, CancellationToken token) => Task.CompletedTask;

    /// <summary>
    /// The default label target is the element's existing For value, or null for a null element;
    /// subclasses can derive the target from the cache and the type map instead.
    /// </summary>
    protected virtual string GetTargetNodeForLabel(DOMCache cache, WebElementData element, IReadOnlyDictionary<string, string> readOnlyDictionary)
    {
        return element?.For;
    }

    protected bool TryUpdateElement(WebElementData el, SapMatchData matchData, IReadOnlyDictionary<string, string> elementTypes)
    {
        // Check if for element the SAP attribute could be found.
        var attributeValue = elementTypes.GetValueOrDefault(el.ElementExtractionId);
        // A stored null (from an empty attribute value) and a whitespace value both mean the
        // element has no SAP type.
        if (string.IsNullOrWhiteSpace(attributeValue))
        {
            // No SAP attribute could be extracted, thus the element is not a specific SAP control
            return false;
        }

        // Update the framework information of the element based on the extracted SAP attribute
        var frameworkInfo = new SAPFrameworkInfo
        {
            RawElementType = attributeValue,
        };
        el.FrameworkInfo = frameworkInfo;

        // Search within the wizard constraints the mapping for the element type of the current element based on its SAP attribute
        var matching = matchData.MatchingAttributes?.FirstOrDefault(m => m.Values.Contains(attributeValue, StringComparison.InvariantCultureIgnoreCase));
        // The first MatchingAttributes entry whose Values contain the raw value, compared
        // case-insensitively, wins; a null MatchingAttributes list means no match.
        if (matching == null)
        {
            if (el.ElementType == UIElementType.Text)
            {
                // For an unmapped Text element, the text is moved into FrameworkInfo and the
                // element's own InnerText is emptied, so only FrameworkInfo keeps it.
                frameworkInfo.InnerText = el.InnerText;
                el.InnerText = string.Empty;
            }

            return false;
        }

        frameworkInfo.Matching = matching;
        frameworkInfo.SapVariant = matchData.Variant;

        // Update the element type of the WebElementData element object. This information will be used later on when building the PEF
        el.ElementType = matching.ElementType;
        // The date-time details are copied from the match even when they are null, which
        // overwrites any earlier values.
        el.DateTimeComponentType = matching.DateTimeComponentType;
        el.DateTimeType = matching.DateTimeType;
        return true;
    }

    private async Task<Dictionary<string, string>> ExtractElementTypes(WebElementData[] elements, SapMatchData matchData)
    {
        Logger.Debug?.Write("Collect SAP Attributes");
        var elementTypes = new Dictionary<string, string>();

        // Query for the SAP attribute name
        var attributeName = matchData.TypeAttributeName;
        // Without an attribute name, no driver call is made, and the empty map leaves every
        // element unmatched and finds no labels.
        if (string.IsNullOrWhiteSpace(attributeName))
            return elementTypes;

        var attributes = await DriverService.GetAttributeAsync<string>(elements.Select(e => e.Node), UiNodeAttribute.From(attributeName));
        elements.ForEach(e =>
        {
            if (attributes.TryGetValue(e.Node, out var value))
            {
                // Elements for which the driver returns no value get no entry. Add throws if two
                // elements share an ElementExtractionId.
                elementTypes.Add(e.ElementExtractionId, string.IsNullOrEmpty(value) ? null : value);
            }
        });

        return elementTypes;
    }

    private async Task InitializeLabels(DOMCache cache, SapMatchData data, IReadOnlyDictionary<string, string> elementTypes)
    {
        // Labels are picked by matching their raw SAP value against LabelAttributeValues,
        // case-insensitively, then resolved back to cache elements by extraction id; entries
        // without a node are dropped.
        var labelElements = elementTypes
            ?.Where(kvp => data.LabelAttributeValues.Contains(kvp.Value, StringComparison.InvariantCultureIgnoreCase))
            .Select(kvp => kvp.Key)
            .Select(id => cache.ElementsByExtractionId[id])
            .Where(elData => elData?.Node != null)
            .ToList();

        // Returning here skips the driver call when no labels were found.
        if (labelElements == null || !labelElements.Any())
            return;

        var innerTextAttributes =
            await DriverService.GetAttributeAsync<string>(labelElements.Select(f => f.Node), UiNodeAttribute.HtmlVisibleInnerText);

        foreach (var element in labelElements)
        {
            // Tag and For are set for every label, while InnerText is replaced only when the
            // driver returned visible text for that node.
            element.Tag = "LABEL";
            element.For = GetTargetNodeForLabel(cache, element, elementTypes);
            if (innerTextAttributes.TryGetValue(element.Node, out var innerText))
            {
                element.InnerText = innerText;
            }
        }
    }

    private void IgnoreInvalidFields(DOMCache cache, WebElementData[] elements, Dictionary<string, string> elementTypes, SapMatchData sapMatchData)
    {
        // A null HideFieldTypes list hides nothing.
        var toRemoveTypes = sapMatchData.HideFieldTypes ?? [];
        foreach (var element in elements)
        {
            if (!elementTypes.TryGetValue(element.ElementExtractionId, out var type))
                continue;

            if (!toRemoveTypes.Contains(type, StringComparison.InvariantCultureIgnoreCase))
                continue;

            element.Ignore();
            // The element and the children returned by cache.GetChildren are ignored together;
            // elements with no entry in the type map are never hidden.
            cache.GetChildren(element).ForEach(child => child.Ignore());
        }
    }
}
