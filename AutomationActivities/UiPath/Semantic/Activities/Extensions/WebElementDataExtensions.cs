using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class WebElementDataExtensions
    {
        private const string LabelTag = "LABEL";

        /// <summary>Tags whose content is text by nature, as a caption or a run of words.</summary>
        private static readonly HashSet<string> s_textTags = new(StringComparer.OrdinalIgnoreCase)
        {
            "LABEL", "LEGEND", "SPAN", "P", "H1", "H2", "H3", "H4", "H5", "H6", "B", "STRONG", "EM", "I", "SMALL", "FONT"
        };

        /// <summary>Tags laid out within a line of text rather than as a block of their own.</summary>
        private static readonly HashSet<string> s_inlineTags = new(StringComparer.OrdinalIgnoreCase)
        {
            "SPAN", "A", "B", "STRONG", "EM", "I", "U", "SMALL", "FONT", "SUB", "SUP", "ABBR", "CODE", "MARK", "BR", "LABEL"
        };

        /// <summary>Roles of elements that take input from the user.</summary>
        private static readonly HashSet<string> s_inputRoles = new(StringComparer.OrdinalIgnoreCase)
        {
            "textbox", "searchbox", "combobox", "listbox", "checkbox", "radio", "switch", "spinbutton", "slider"
        };

        public static bool IsInputElement(this WebElementData element) => element.ElementType.IsInputElement();

        /// <summary>A part of an input that is not the input itself, such as the arrow that opens a drop-down.</summary>
        public static bool IsInputComponentElement(this WebElementData element) => element.ElementType == UIElementType.ArrowButton;

        public static bool IsInputOrInputComponentElement(this WebElementData element) => element.IsInputElement() || element.IsInputComponentElement();

        public static bool IsButtonElement(this WebElementData element) => element.ElementType == UIElementType.Button;

        public static bool IsIcon(this WebElementData element) => element.ElementType == UIElementType.Icon;

        public static bool IsImageElement(this WebElementData element) => element.ElementType == UIElementType.Image || element.IsTag("IMG");

        /// <summary>An element that holds a table extracted from it.</summary>
        public static bool IsTableElement(this WebElementData element) => element.ExtractedTable is not null;

        /// <summary>Text that says something, as a text, a label or a value found by its pattern.</summary>
        public static bool IsValidTextElement(this WebElementData element) =>
            element.ElementType is UIElementType.Text or UIElementType.ValidText or UIElementType.TextBlock or UIElementType.Label
            && element.HasValidText();

        public static bool IsValidTextElementByTag(this WebElementData element) => element?.Tag is { } tag && s_textTags.Contains(tag);

        public static bool IsInlineElement(this WebElementData element) => element?.Tag is { } tag && s_inlineTags.Contains(tag);

        /// <summary>Laid out by the page with no size or hidden from view.</summary>
        public static bool IsInvisible(this WebElementData element) => element.IsHidden || element.IsEmptySize || element.AbsoluteRegion.IsEmpty;

        /// <summary>A label that may name the field beside it: one with text that no other field already uses.</summary>
        public static bool IsLabelValidForAnchor(this WebElementData element) =>
            element.IsLabelByTag() && !element.IsHidden && element.HasValidText();

        public static bool CanFocus(this WebElementData element) =>
            element.GetFeatures().HasFlag(DOMFeatures.Focusable) || element.TabIndex >= 0;

        public static bool HasFeature(this WebElementData element, DOMFeatures features) => (element.GetFeatures() & features) != 0;

        public static bool HasAnchor(this WebElementData element) => element.MainAutoAnchor is not null;

        public static bool HasStrongAnchor(this WebElementData element) =>
            element.MainAutoAnchor is { } anchor && DomAutoAnchorExtensions.HasStrongAnchor(anchor, element.ElementType);

        public static bool HasWeakAnchor(this WebElementData element) =>
            element.MainAutoAnchor is { } anchor && !DomAutoAnchorExtensions.HasStrongAnchor(anchor, element.ElementType);

        /// <summary>Whether the region of the element holds the region of the other.</summary>
        public static bool Contains(this WebElementData element, WebElementData other) =>
            element.AbsoluteRegion.Contains(other.AbsoluteRegion);

        public static bool ClassContains(this WebElementData element, string className) =>
            element?.Class?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(c => string.Equals(c, className, StringComparison.OrdinalIgnoreCase)) == true;

        /// <summary>The options of a select, as the page lists them one per line.</summary>
        public static string[] GetOptions(this WebElementData element) =>
            element?.OptionsAsString?.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(o => o.Trim()).ToArray()
            ?? Array.Empty<string>();

        /// <summary>A native input of the hidden type, which holds a value and shows nothing.</summary>
        public static bool IsHiddenByType(this WebElementData element) => element.IsInputByTag() && element.IsType("hidden");

        /// <summary>
        /// Whether the other element is the same control as this one at another level of the page:
        /// the two cover nearly the same region.
        /// </summary>
        public static bool IsValidMatch(this WebElementData element, WebElementData other) =>
            element == other || element.AbsoluteRegion.IsSimilar(other.AbsoluteRegion);

        /// <summary>
        /// A button whose structure holds inputs of one type only is that input, as a custom
        /// control wrapping a native checkbox is a checkbox; the type comes from its definition.
        /// </summary>
        public static bool TryOverrideElementType(this WebElementData element, Services.DOMCache cache)
        {
            var definition = cache.GetElementDefinition(element, UIElementType.Unknown);
            var inputTypes = definition.InputElements.Select(i => i.ElementType).Distinct().ToArray();
            if (inputTypes.Length != 1 || inputTypes[0] == element.ElementType)
            {
                return false;
            }

            element.ElementType = inputTypes[0];
            element.ElementTypeSource = ElementTypeSource.ElementDefinition;
            return true;
        }

        public static bool IsTag(this WebElementData element, string tag) => string.Equals(element?.Tag, tag, StringComparison.OrdinalIgnoreCase);

        public static bool IsInputByTag(this WebElementData element) => element.IsTag("INPUT");

        public static bool IsSelectByTag(this WebElementData element) => element.IsTag("SELECT");

        /// <summary>A form control of the page itself: an input, a select or a text area.</summary>
        public static bool IsNativeInputByTag(this WebElementData element) => element.IsInputByTag() || element.IsSelectByTag() || element.IsTag("TEXTAREA");

        public static bool IsButtonByTag(this WebElementData element) => element.IsTag("BUTTON");

        public static bool IsLinkByTag(this WebElementData element) => element.IsTag("A");

        public static bool IsLegendByTag(this WebElementData element) => element.IsTag("LEGEND");

        public static bool IsFieldsetByTag(this WebElementData element) => element.IsTag("FIELDSET");

        public static bool IsIFrameByTag(this WebElementData element) => element.IsTag("IFRAME");

        public static bool IsTableByTag(this WebElementData element) => element.IsTag("TABLE");

        public static bool IsTableHeadByTag(this WebElementData element) => element.IsTag("THEAD");

        public static bool IsTextAreaByTag(this WebElementData element) => element.IsTag("TEXTAREA");

        public static bool IsDivByTag(this WebElementData element) => element.IsTag("DIV");

        public static bool IsSpanByTag(this WebElementData element) => element.IsTag("SPAN");

        /// <summary>
        /// The element's number in its extraction: what follows the last '_' of its extraction id
        /// (0 when that is not a number).
        /// </summary>
        public static int GetId(this WebElementData element) =>
            int.TryParse(element.ElementExtractionId?.Substring(element.ElementExtractionId.LastIndexOf('_') + 1), out var id) ? id : 0;

        public static bool IsTableRowByTag(this WebElementData element) => element.IsTag("TR");

        public static bool IsTableCellByTag(this WebElementData element) => element.IsTag("TD");

        public static bool IsTableCellHeaderByTag(this WebElementData element) => element.IsTag("TH");

        public static bool IsOption(this WebElementData element) => element.IsTag("OPTION") || element.IsRole("option");

        public static bool IsInputFile(this WebElementData element) => element.IsInputByTag() && element.IsType("file");

        public static bool IsRadioByType(this WebElementData element) => element.IsType("radio");

        public static bool IsCheckboxByType(this WebElementData element) => element.IsType("checkbox");

        public static bool IsButtonByRole(this WebElementData element) => element.IsRole("button");

        public static bool IsComboboxByRole(this WebElementData element) => element.IsRole("combobox");

        public static bool IsListboxByRole(this WebElementData element) => element.IsRole("listbox");

        public static bool IsGroupByRole(this WebElementData element) => element.IsRole("group") || element.IsRole("radiogroup");

        public static bool IsTableByRole(this WebElementData element) => element.IsRole("table") || element.IsRole("grid") || element.IsRole("treegrid");

        public static bool IsTableRowByRole(this WebElementData element) => element.IsRole("row");

        public static bool IsTableCellByRole(this WebElementData element) => element.IsRole("cell") || element.IsRole("gridcell");

        public static bool IsTableCellHeaderByRole(this WebElementData element) => element.IsRole("columnheader") || element.IsRole("rowheader");

        public static bool IsInputByRole(this WebElementData element) => element?.AriaRole is { } role && s_inputRoles.Contains(role);

        private static bool IsType(this WebElementData element, string type) => string.Equals(element?.Type, type, StringComparison.OrdinalIgnoreCase);

        private static bool IsRole(this WebElementData element, string role) => string.Equals(element?.AriaRole, role, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The tag comparison ignores case, as pages and frameworks write tags both ways.
        /// </summary>
        public static bool IsLabelByTag(this WebElementData element) => string.Equals(element?.Tag, LabelTag, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The element's own text, trimmed, when it says something: it holds a letter or a digit.
        /// Null otherwise.
        /// </summary>
        public static string GetValidText(this WebElementData element)
        {
            var text = element?.InnerText?.Trim();
            return !string.IsNullOrEmpty(text) && text.Any(char.IsLetterOrDigit) ? text : null;
        }

        public static bool HasValidText(this WebElementData element) => element.GetValidText() is not null;

        /// <summary>Marks the element as one that the extraction leaves out.</summary>
        public static void Ignore(this WebElementData element) => element.IsIgnored = true;

        /// <summary>
        /// The region of a text node within its parent, as the page reports it: "x,y,width,height".
        /// </summary>
        public static bool TryGetTextNodeRelativePosition(this WebElementData element, out System.Drawing.Rectangle region)
        {
            region = System.Drawing.Rectangle.Empty;
            var parts = element?.TextNodePos?.Split(',');
            if (parts is not { Length: 4 })
            {
                return false;
            }

            var values = new int[4];
            for (var i = 0; i < 4; i++)
            {
                if (!double.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value))
                {
                    return false;
                }

                values[i] = (int)Math.Round(value);
            }

            region = new System.Drawing.Rectangle(values[0], values[1], values[2], values[3]);
            return region.Width > 0 && region.Height > 0;
        }

        /// <summary>
        /// Two elements have the same place in a structure when they are the same kind of node:
        /// the same tag, input type and role. An exact match also needs the same classes.
        /// </summary>
        public static bool EqualsForElementStructure(this WebElementData element, WebElementData other, ElementDefinitionMatchMode matchMode)
        {
            if (element is null || other is null)
            {
                return element is null && other is null;
            }

            var sameKind = string.Equals(element.Tag, other.Tag, StringComparison.OrdinalIgnoreCase)
                && element.Type == other.Type
                && element.AriaRole == other.AriaRole;

            return sameKind && (matchMode == ElementDefinitionMatchMode.Similar || element.Class == other.Class);
        }
    }
}
