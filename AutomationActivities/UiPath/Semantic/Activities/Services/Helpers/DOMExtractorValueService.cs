/*
 * Fills in the Value of input elements across a DOM tree. For each node, native sources are tried
 * first: radio group selection, selected flag, input value, content-editable text and selected
 * listbox option. Elements whose source is DOM-based, unless it is DOMFeatures, stop there. Others
 * fall back to their own text, the text of children they cover, or text gathered from nearby
 * ancestors. A found value is then checked: date-time fields drop placeholder text and are
 * reformatted, group reference elements pass unchanged, and others drop a value equal to their
 * text anchor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Services.Helpers
{
    internal class DOMExtractorValueService : IDOMExtractorValueService
    {
        /// <summary>
        /// A null or whitespace value, or one rejected by validation, leaves the element's existing
        /// Value untouched.
        /// </summary>
        public void CollectValues(DOMTree tree)
        {
            foreach (var node in tree.GetNodes())
            {
                var value = GetValue(node);

                if (!string.IsNullOrWhiteSpace(value) && TryGetValidValue(node.Element, value, out string result))
                {
                    node.Element.Value = result;
                }
            }
        }

        private static string GetValue(DOMTreeNode node)
        {
            if (!node.Element.IsInput())
            {
                return null;
            }

            if (TryCollectNativeValue(node, out var value))
            {
                return value;
            }

            if (node.Element.DOMElement.ElementTypeSource.IsDOMBased() && node.Element.DOMElement.ElementTypeSource != ElementTypeSource.DOMFeatures)
            {
                return null;
            }

            if (TryCollectGenericValue(node, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Radio buttons and selectables return true even when value is null, so GetValue returns
        /// that value and tries no other source for them.
        /// </summary>
        private static bool TryCollectNativeValue(DOMTreeNode node, out string value)
        {
            value = null;

            if (node.Element.ElementType == UIElementType.RadioButton)
            {
                TryCollectValueForRadioButton(node.Element, out value);

                return true;
            }

            if (node.Element.ElementType == UIElementType.Selectable)
            {
                TryCollectValueForSelectable(node.Element, out value);

                return true;
            }

            // Only null counts as missing: an empty InputValue still ends the search, and
            // CollectValues then discards it as blank.
            if (CanCollectInputValue(node) && TryCollectInputValue(node, out value))
            {
                return true;
            }

            if (node.Element.DOMElement.IsContentEditable && TryCollectValueForContentEditable(node, out value))
            {
                return true;
            }

            if (node.Element.DOMElement.IsListboxByRole() && TryCollectValueForListbox(node, out value))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The order sets priority: the element's own text, then the covered children, then the
        /// children of its ancestors.
        /// </summary>
        private static bool TryCollectGenericValue(DOMTreeNode node, out string value)
        {
            if (TryCollectValueByText(node.Element, out value))
            {
                return true;
            }

            if (TryCollectValueByChildren(node, out value))
            {
                return true;
            }

            if (TryCollectValueByHierarchy(node, out value))
            {
                return true;
            }

            if (TryCollectNativeValue(node, out value))
            {
                return true;
            }

            return false;
        }

        private static bool CanCollectInputValue(DOMTreeNode node)
        {
            return node.Element.DOMElement.IsNativeInputByTag() || node.Element.DOMElement.ElementTypeSource.IsFrameworkOrPatternBased();
        }

        private static bool TryGetValidValue(DOMRawUiNodeElement element, string value, out string result)
        {
            // The date-time path needs both a type other than None and a non-blank format; a
            // date-time type with a blank format falls through to the group or generic checks.
            var type = element.DateTimeInfo?.Type ?? DateTimeType.None;

            if (type != DateTimeType.None && !string.IsNullOrWhiteSpace(element.DateTimeInfo?.FormatInfo?.Format))
            {
                return TryGetDateTimeValidValue(element, value, out result);
            }

            if (element.GroupInfo != null && element.IsGroupRefElement)
            {
                return TryGetGroupValidValue(value, out result);
            }

            return TryGetGenericValidValue(element, value, out result);
        }

        private static bool TryGetGenericValidValue(DOMRawUiNodeElement element, string value, out string result)
        {
            result = value;

            // With no node anchor, a value equal to the text anchor is rejected unless it also
            // equals the element's InputValue.
            if (element.Anchor?.NodeAnchor == null)
            {
                if (value == element.Anchor?.TextAnchor && value != element.DOMElement.InputValue)
                {
                    result = null;
                    return false;
                }
            }

            return true;
        }

        private static bool TryGetGroupValidValue(string value, out string result)
        {
            result = value;
            return true;
        }

        private static bool TryGetDateTimeValidValue(DOMRawUiNodeElement element, string value, out string result)
        {
            result = value;

            // Placeholder text is rejected first. If formatting fails afterwards, the raw value is
            // still accepted when it is not blank.
            if (IsValueMatchingDateFormatPlaceholder(element, value))
            {
                result = null;
                return false;
            }

            if (TryFormatDateTimeValue(element, value, out var formatedValue))
            {
                result = formatedValue;

                return true;
            }

            return !string.IsNullOrWhiteSpace(result);
        }

        private static void TryCollectValueForRadioButton(DOMRawUiNodeElement element, out string value)
        {
            value = null;

            // Without radio group info, the button reports its selected flag like a selectable.
            // With group info, only the group reference element gets the selected item's label,
            // and the other members get null.
            if (!(element.GroupInfo is RadioButtonGroupInfo radioButtonGroupInfo))
            {
                TryCollectValueForSelectable(element, out value);
                return;
            }

            if (!element.IsGroupRefElement)
            {
                return;
            }

            value = radioButtonGroupInfo.SelectedItem?.Label;
        }

        private static void TryCollectValueForSelectable(DOMRawUiNodeElement element, out string value)
        {
            value = element.DOMElement.IsSelected ? "true" : "false";
        }

        private static bool TryCollectValueForContentEditable(DOMTreeNode node, out string value)
        {
            value = node.Element.Text;

            if (!string.IsNullOrWhiteSpace(value))
            {
                return true;
            }

            // for CKEditor get first valid text from descendants.
            value = node.GetFlatNonContainerChildren().FirstOrDefault(e => e.Element.IsText())?.Element.Text;
            // This is false when no text descendant exists, or when the first one found has null
            // Text.
            return value != null;
        }

        private static bool TryCollectValueForListbox(DOMTreeNode node, out string value)
        {
            value = node.GetFlatNonContainerChildren().FirstOrDefault(e => e.Element.DOMElement.IsOption() && e.Element.DOMElement.IsSelected)?.Element.Text;
            return value != null;
        }

        private static bool TryCollectInputValue(DOMTreeNode node, out string value)
        {
            value = node.Element.DOMElement.InputValue;
            return value != null;
        }

        private static bool TryCollectValueByText(DOMRawUiNodeElement element, out string value)
        {
            value = element.Text;
            return !string.IsNullOrWhiteSpace(value);
        }

        private static bool TryCollectValueByChildren(DOMTreeNode node, out string value)
        {
            value = null;

            // Only flat non-container children that the node's area contains at the 0.90 threshold
            // count, and they are ordered by row of their absolute region so the text follows
            // visual order.
            var children = node.GetFlatNonContainerChildren()
                .Where(f => node.Element.Area.Contains(f.Element.Area, 0.90))
                .OrderByRow(f => f.Element.DOMElement.AbsoluteRegion).ToArray();

            if (!children.Any())
            {
                return false;
            }

            return TryCollectValueFromChildren(children, out value);
        }

        private static bool TryCollectValueByHierarchy(DOMTreeNode node, out string value)
        {
            value = null;

            var children = new HashSet<DOMTreeNode>();

            var parent = node.GetParent();

            // The walk goes up from the direct parent toward the root. Before any children of an
            // ancestor are added, the walk stops at an ancestor above the parent that holds
            // another input, or at an ancestor taller than three times the node. For example, with
            // a node 20 high, an ancestor 61 high ends it. If the parent is the root, nothing is
            // collected.
            for (var grandParent = parent; !grandParent.IsRoot; grandParent = grandParent.GetParent())
            {
                var subChildren = grandParent.GetFlatNonContainerChildren();

                if (grandParent != parent)
                {
                    // Subsequent parents should not contain another input element
                    if (subChildren.Any(f => f.Element.IsInput() && f != node))
                    {
                        break;
                    }
                }

                if (grandParent.Element.Area.Height > node.Element.Area.Height * 3)
                {
                    break;
                }

                foreach (var subChild in subChildren)
                {
                    // Children gathered from all visited ancestors go into one set without
                    // duplicates, using the looser 0.75 containment threshold against the node's
                    // own area.
                    if (!children.Contains(subChild) && node.Element.Area.Contains(subChild.Element.Area, 0.75))
                    {
                        children.Add(subChild);
                    }
                }
            }

            if (!children.Any())
            {
                return false;
            }

            return TryCollectValueFromChildren(children.OrderByRow(f => f.Element.Area).ToArray(), out value);
        }

        private static bool TryCollectValueFromChildren(DOMTreeNode[] children, out string value)
        {
            value = null;
            var stringBuilder = new StringBuilder();

            // Anchor elements and elements that IsValidTextElement rejects are skipped. Each text
            // gets a leading space and the result is trimmed, so "12" and "May" give "12 May".
            foreach (var element in children.Select(f => f.Element).Where(c => !c.DOMElement.IsUsedAsAnchor && c.DOMElement.IsValidTextElement()))
            {
                stringBuilder.Append($" {element.Text}");
            }

            value = stringBuilder.ToString().Trim();

            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Format DateTime value using placeholder.
        /// </summary>
        private static bool TryFormatDateTimeValue(DOMRawUiNodeElement element, string value, out string dateTimeValue)
        {
            dateTimeValue = value;

            var dateTimeInfo = element.DateTimeInfo;

            if (string.IsNullOrWhiteSpace(dateTimeInfo?.FormatInfo?.Format) || string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            var placeholder = dateTimeInfo.FormatInfo.Format;
            // Spaces are stripped from the value only when the format has none: "12 / 05 / 2024"
            // against "dd/MM/yyyy" becomes "12/05/2024" before parsing.
            var keepSpaceInValue = placeholder.Contains(" ");

            var updatedValue = value;
            if (!keepSpaceInValue)
            {
                updatedValue = updatedValue.Replace(" ", string.Empty);
            }

            if (DateTimeUtils.TryParseDate(updatedValue, placeholder, out var _))
            {
                // A direct parse returns the space-stripped value as typed, without re-rendering
                // it through the format.
                dateTimeValue = updatedValue;

                return !string.IsNullOrWhiteSpace(updatedValue);
            }

            // If the date-time type is a Standard one - it is posible that the value is wrong and contains placeholder, so we decide what placeholder was the DOM value
            // to format it corectly
            if (dateTimeInfo.Type.IsStandardDateTimeType())
            {
                // The unstripped value is parsed with the type's standard format and re-rendered
                // through FormatInfo. The result checks updatedValue, which is non-blank whenever
                // value is.
                if (DateTimeUtils.TryParseDate(value, dateTimeInfo.Type.GetValueStandardFormat(), out var dt) && DateTimeHelper.TryGetDateStringFromDateTime(dt, dateTimeInfo.FormatInfo, out string newValue))
                {
                    dateTimeValue = newValue;

                    return !string.IsNullOrWhiteSpace(updatedValue);
                }
            }

            return false;
        }

        /// <summary>
        /// Base on design specification, we should reject value when is the same with date format/placeholder.
        /// </summary>
        private static bool IsValueMatchingDateFormatPlaceholder(DOMRawUiNodeElement element, string value)
        {
            var format = element.DateTimeInfo?.FormatInfo?.Format;

            if (string.IsNullOrWhiteSpace(format) || string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // The comparison ignores case, and also ignores spaces in the value when the format
            // has none, so format "DD/MM/YYYY" matches the value "dd / mm / yyyy".
            var keepSpaceInValue = format.Contains(" ");

            var updatedFormat = format.ToLowerInvariant();
            var updatedValue = value.ToLowerInvariant();

            if (!keepSpaceInValue)
            {
                updatedValue = updatedValue.Replace(" ", string.Empty);
            }

            return updatedFormat == updatedValue;
        }
    }
}
