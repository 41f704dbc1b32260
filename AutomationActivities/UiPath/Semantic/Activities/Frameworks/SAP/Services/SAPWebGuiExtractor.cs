/*
 * Adjusts elements found on SAP WebGUI pages and passes each table to SAPWebGuiTableExtraction
 * along with the SAP match data. After the element update, checkboxes and radio buttons get a
 * label reference and a selected flag. Framework-detected input controls inside table cells hand
 * their type and values up to the enclosing cell, so the cell acts as the input. Cells left
 * without a placeholder then get one from the driver's column tooltip attribute in a single
 * batched read.
 */
namespace UiPath.Semantic.Activities.Frameworks.SAP.Services
{
    using global::UiPath.UIAutomationNext.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using UiPath.Semantic.Activities.Extensions;
    using UiPath.Semantic.Activities.Frameworks.SAP.Models;
    using UiPath.Semantic.Activities.Services;
    using UiPath.Semantic.Activities.Services.Js;
    using UiPath.UIAutomationNext.Contracts;
    using UiPath.UIAutomationNext.Enums;
    using UiPath.UIAutomationNext.Logger;
    using UiPath.UIAutomationNext.Models;
    using Element = global::UiPath.Semantic.Activities.Services.Js.WebElementData;

    internal class SAPWebGuiExtractor : SAPBaseExtractor
    {
        private readonly SAPWebGuiTableExtraction _tableExtractor;

        public SAPWebGuiExtractor(IDriverService driverService, ITaggedLoggerFactory loggerFactory) : base(
            driverService, loggerFactory)
        {
            _tableExtractor = new SAPWebGuiTableExtraction(driverService);
        }

        protected override async Task PostProcessElementUpdate(DOMCache cache, Element[] elements,
            CancellationToken token)
        {
            UpdateCheckboxElements(elements.Where(c => c.ElementType == UIElementType.CheckBox));
            UpdateRadioButtonElements(elements.Where(c => c.ElementType == UIElementType.RadioButton));
            // Runs last, so a checkbox or radio button inside a cell has its Selected value set
            // before it is copied to the cell.
            await UpdateTableElementsAsync(cache, elements);
        }

        public override async Task ExtractTablesAsync(DOMCache cache, Element[] elements, bool isSource, SapMatchData matchData,
            CancellationToken token)
        {
            var tables = elements.Where(e => e.ElementType == UIElementType.Table).ToList();
            foreach (var table in tables)
            {
                await _tableExtractor.ExtractTables(cache, matchData, table, token);
            }
        }

        private async Task UpdateTableElementsAsync(DOMCache cache, IEnumerable<Element> elements)
        {
            var toUpdatePlaceholder = new List<Element>();

            // Only framework-detected input elements are considered, and each is promoted only
            // when cache.TryGetParent finds a framework-detected TableCell for it.
            elements.Where(el => el.ElementType.IsInputElement() && el.ElementTypeSource.IsFrameworkBased()).ForEach(el =>
            {
                if (!cache.TryGetParent(el, e => e.ElementType == UIElementType.TableCell && e.ElementTypeSource.IsFrameworkBased(), out var parent))
                {
                    return;
                }

                // The cell is unhidden and takes on the input's type, date-time kinds, value, text
                // and selection. InputValueSource becomes Framework only when a value was copied;
                // otherwise it keeps its previous source.
                parent!.Hidden = 0;
                parent.ElementType = el.ElementType;
                parent.DateTimeType = el.DateTimeType;
                parent.DateTimeComponentType = el.DateTimeComponentType;
                parent.ElementTypeSource = global::UiPath.Semantic.Activities.Models.ElementTypeSource.Framework;
                parent.FrameworkVariant = 2;
                parent.InputValue = el.InputValue;
                parent.InputValueSource = parent.InputValue != null ? global::UiPath.Semantic.Activities.Models.InputValueSource.Framework : parent.InputValueSource;
                parent.InnerText = el.InnerText;
                parent.Selected = el.Selected;

                // Cells without a driver node are skipped because the tooltip lookup needs a node.
                if (string.IsNullOrWhiteSpace(parent.Placeholder) && parent.Node != null)
                {
                    toUpdatePlaceholder.Add(parent);
                }
            });

            // One batched driver call fetches tooltips for all collected cells. A cell missing
            // from the result keeps its empty placeholder.
            var attributeValues =
                await DriverService.GetAttributeAsync<string>(toUpdatePlaceholder.Select(e => e.Node),
                    UiNodeAttribute.SAPWebColumnTooltip);

            toUpdatePlaceholder.ForEach(e =>
            {
                if (attributeValues.TryGetValue(e.Node, out var  value))
                {
                    e.Placeholder = value;
                }
            });
        }

        private void UpdateRadioButtonElements(IEnumerable<Element> elements)
        {
            elements.ForEach(el =>
            {
                // The label reference is the element's Id with "-txt" appended.
                el.AriaLabelledBy = el.Id + "-txt";
                // A class that matches "unchecked" reads as not selected, even if it also matches
                // "checked".
                var sel = !el.ClassContains("unchecked") && el.ClassContains("checked");
                el.Selected = sel ? 1 : 0;
            });
        }

        private void UpdateCheckboxElements(IEnumerable<Element> elements)
        {
            elements.ForEach(el =>
            {
                el.AriaLabelledBy = el.Id + "-txt";
                // Checkbox state comes from the driver's Checked attribute, read one element at a
                // time.
                var sel = DriverService.GetAttribute<bool>(el.Node, UiNodeAttribute.Checked);
                el.Selected = sel ? 1 : 0;
            });
        }
    }
}
