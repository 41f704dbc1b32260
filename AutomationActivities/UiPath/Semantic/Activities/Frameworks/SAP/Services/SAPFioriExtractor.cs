using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Frameworks.SAP.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Services
{
    internal class SAPFioriExtractor : SAPBaseExtractor
    {
        private readonly SAPFioriTableExtraction _fioriTableExtractor;
        private IReadOnlyList<string> _allKnownTypeValues;

        public SAPFioriExtractor(IDriverService driverService, ITaggedLoggerFactory loggerFactory) : base(driverService, loggerFactory)
        {
            _fioriTableExtractor = new SAPFioriTableExtraction(DriverService);
        }

        public override async Task UpdateElementsAsync(DOMCache cache, WebElementData[] elements, SapMatchData matchData,
            DOMExtractorOptions options, CancellationToken token)
        {
            // The known type values are kept in a field only for the duration of this call, so
            // label resolution in the base update can read them without threading matchData
            // through.
            _allKnownTypeValues = GetAllKnownTypeValues(matchData);

            try
            {
                await base.UpdateElementsAsync(cache, elements, matchData, options, token);

                // Runs after the base update so it sees the final element types and date/time
                // kinds.
                UpdateDateTimeElements(elements);
            }
            finally
            {
                // Cleared even when the update throws, so a later call never sees values from a
                // previous match.
                _allKnownTypeValues = null;
            }
        }

        public override async Task ExtractTablesAsync(
            DOMCache cache,
            WebElementData[] elements,
            bool isSource,
            SapMatchData matchData,
            CancellationToken token
        )
        {
            // Without a Fiori table configuration no tables are extracted at all.
            if (Configuration.FioriTableConfig == null)
                return;

            var fioriTables = elements
                .Where(e => e.ElementType == UIElementType.Table)
                .ToList();

            // Tables are extracted one at a time, in element order.
            foreach (var fioriTable in fioriTables)
                await _fioriTableExtractor.ExtractTables(cache, Configuration.FioriTableConfig, fioriTable, token);
        }

        protected override async Task PostProcessElementUpdate(DOMCache cache, WebElementData[] elements,
            CancellationToken token)
        {
            await base.PostProcessElementUpdate(cache, elements, token);

            // Placeholders are filled before titles are propagated; the two steps touch different
            // properties.
            await SetPlaceholderOnInputElementsAsync(cache);

            PropagateTitleOnTextElements(cache);
        }

        protected override string GetTargetNodeForLabel(
            DOMCache cache,
            WebElementData element,
            IReadOnlyDictionary<string, string> elementTypes)
        {
            // Fiori labels have in their element.For the well known headings or element types.
            // We need to keep the element.For only if they refer to the proper element,
            // otherwise we need to find better match amongst their parents
            var firstAssociatedElementHtmlId = element?.For;

            // rare cases in which not all Fiori headings have a For attribute set
            if (string.IsNullOrWhiteSpace(firstAssociatedElementHtmlId))
                return firstAssociatedElementHtmlId;

            // Without element types the For target cannot be checked, so it is kept as given.
            if (elementTypes == null)
                return firstAssociatedElementHtmlId;

            // find elements with first associated element htmlId
            if (!cache.ElementsByIdAttribute.TryGetValue(firstAssociatedElementHtmlId, out var elements))
                return firstAssociatedElementHtmlId;

            // When several elements share the same id attribute, only the first is considered.
            var firstWithTheAssociatedHtmlId = elements?.FirstOrDefault();

            // not found the first associated element
            if (firstWithTheAssociatedHtmlId == null)
                return firstAssociatedElementHtmlId;

            var referencedElementType = elementTypes.TryGetValue(firstWithTheAssociatedHtmlId.ElementExtractionId,
                out var elementType)
                ? elementType
                : null;

            /*
             * We need to determine if first associated element htmlId is how the Fiori framework intended.
             * For custom Fiori apps, the developers might have not followed the framework standards, but still relied
             * on framework engine for binding. We will say that the For is same as intended if:
             * a) its type is in the list of known matching elements (whatever is selected in the config).
             * b) otherwise, a parent of the referenced element has a type in the list of known matching elements
             */

            // a)
            if (referencedElementType != null && _allKnownTypeValues?.Contains(referencedElementType, StringComparison.InvariantCultureIgnoreCase) == true)
                return firstAssociatedElementHtmlId;

            // b) - we will go bottom up in the tree
            if (!cache.TryGetParent(firstWithTheAssociatedHtmlId,
                    tentativeParent =>
                        elementTypes.TryGetValue(tentativeParent.ElementExtractionId, out var type) &&
                        _allKnownTypeValues?.Contains(type, StringComparison.InvariantCultureIgnoreCase) == true,
                    out var result))
            {
                // we have not found a matching parent
                return firstAssociatedElementHtmlId;
            }

            // we found an element that has the proper type, and we take its HTML id
            return result.Id;
        }

        /// <summary>
        /// Returns null when there is no match data; callers use null-conditional checks, so a null
        /// list makes every type test fail and the original For is kept.
        /// </summary>
        private IReadOnlyList<string> GetAllKnownTypeValues(SapMatchData matchData)
        {
            if (matchData == null)
                return null;

            // Label attribute values come first, then every matching attribute's values;
            // duplicates are kept, which only matters for Contains.
            return matchData.LabelAttributeValues
                .Concat(matchData.MatchingAttributes.SelectMany(ma => ma.Values))
                .AsReadOnlyList();
        }

        /// <summary>
        /// Text elements with no visible text but a title get the title as their text, so they
        /// carry readable content.
        /// </summary>
        private void PropagateTitleOnTextElements(
            DOMCache cache
        )
        {
            var textElsWithTitle = cache.Elements
                .Where(e =>
                    e.ElementType == UIElementType.Text &&
                    !e.IsLabelByTag() &&
                    string.IsNullOrWhiteSpace(e.InnerText)
                )
                .Where(e => !string.IsNullOrWhiteSpace(e.Title))
                .ToList();

            // Skipped when any ancestor is a label, so the label's own text is not duplicated.
            foreach (var el in textElsWithTitle)
                if (!cache.TryGetParent(el, parent => parent.IsLabelByTag(), out _))
                    el.InnerText = el.Title;
        }

        /// <summary>
        /// Input elements with no placeholder get the framework's label attribute as placeholder;
        /// elements without a node are excluded because the driver is queried by node.
        /// </summary>
        private async Task SetPlaceholderOnInputElementsAsync(DOMCache cache)
        {
            var elementsWithoutForLink = cache.Elements
                .Where(e => e.Node != null)
                .Where(e => string.IsNullOrWhiteSpace(e.Placeholder))
                .Where(e => e.IsInputElement())
                .ToList();
            // One batched driver call for all candidates; nodes missing from the result keep their
            // empty placeholder.
            var attributeValues = await DriverService.GetAttributeAsync<string>(
                elementsWithoutForLink.Select(e => e.Node), UiNodeAttribute.Ui5Label);

            elementsWithoutForLink.ForEach(e =>
            {
                if (attributeValues.TryGetValue(e.Node, out var attributeValue))
                    e.Placeholder = attributeValue;
            });
        }

        /// <summary>
        /// Framework-based date/time fields are marked as not needing a date format; elements
        /// detected by other means keep their flag.
        /// </summary>
        private void UpdateDateTimeElements(WebElementData[] elements)
        {
            elements.Where(e => e.ElementTypeSource.IsFrameworkBased() && e.DateTimeType != Activities.Models.DateTimeType.None)
                .ForEach(el => { el.IsDateFormatRequired = false; });
        }
    }
}
