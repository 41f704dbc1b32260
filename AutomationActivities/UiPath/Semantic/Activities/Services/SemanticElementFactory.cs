/*
 * Turns a raw UI node element into a semantic element for the semantic activities.
 * CreateSemanticElement reads Id and ParentId through DOMRawUiNodeElement and maps Text elements
 * to SemanticTextElement and Layer elements to SemanticContainerElement. Every other element
 * becomes an interactive element. For those, the element type is either given or derived, and
 * whether that type is a group decides if area, node and labels come from GroupInfo and its parent
 * or from the element itself. Radio groups build one interactive child per group member, each
 * forced to RadioButton.
 */
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// A factory that creates semantic elements from a source raw element.
    /// This factory is in charge of preparing specific data needed for the construction.
    /// </summary>
    internal static class SemanticElementFactory
    {
        public static ISemanticElement CreateSemanticElement(IRawUiNodeElement element)
        {
            // The cast is unconditional, so an element of any other runtime type throws
            // InvalidCastException here.
            var uiNodeElement = (DOMRawUiNodeElement)element;
            if (element.ElementType == UIElementType.Text)
            {
                return new SemanticTextElement
                {
                    Text = element.Text,
                    Region = GetSemanticArea(element, isSemanticGroup: false),
                    RawElement = element,
                    UiNode = GetSemanticNode(element, isSemanticGroup: false),
                    Id = uiNodeElement.Id,
                    ParentId = uiNodeElement.ParentId
                };
            }
            if (element.ElementType == UIElementType.Layer)
            {
                return new SemanticContainerElement
                {
                    Region = GetSemanticArea(element, isSemanticGroup: false),
                    RawElement = element,
                    UiNode = GetSemanticNode(element, isSemanticGroup: false),
                    Id = uiNodeElement.Id,
                    ParentId = uiNodeElement.ParentId
                };
            }
            return CreateSemanticInteractiveElement(element);
        }

        /// <summary>
        /// When elementType is supplied, it replaces the derived type. Radio group children use
        /// this to become RadioButton instead of having GetSemanticElementType run on them.
        /// </summary>
        private static ISemanticElement CreateSemanticInteractiveElement(IRawUiNodeElement element, NSemanticElementType? elementType = null)
        {
            var uiNodeElement = (DOMRawUiNodeElement)element;
            var targetElementType = elementType ?? GetSemanticElementType(element);
            // This flag decides, for every helper below, whether area, node and labels are taken
            // from GroupInfo or from the element itself.
            var isSemanticGroup = targetElementType.IsGroup();
            var highlightArea = GetHighlightArea(element, isSemanticGroup);
            var semanticArea = GetSemanticArea(element, isSemanticGroup);
            var labels = GetSemanticLabels(element, isSemanticGroup);
            var descriptionLabels = GetSemanticDescriptionLabels(element, isSemanticGroup);
            var uiNode = GetSemanticNode(element, isSemanticGroup);
            // Only RadioGroup gets a dedicated class with child elements. Every other type,
            // DateTimeGroup included, becomes a SemanticInteractiveElement carrying that type.
            return targetElementType switch
            {
                NSemanticElementType.RadioGroup => new SemanticRadioGroupElement(highlightArea, element.GroupInfo.Elements.Select(x => CreateSemanticInteractiveElement(x.Element, NSemanticElementType.RadioButton)).Cast<ISemanticInteractiveElement>().ToList())
                {
                    Region = semanticArea,
                    Labels = labels,
                    DescriptionLabels = descriptionLabels,
                    RawElement = element,
                    UiNode = uiNode,
                    Id = uiNodeElement.Id,
                    ParentId = uiNodeElement.ParentId
                },
                _ => new SemanticInteractiveElement(targetElementType, highlightArea)
                {
                    Region = semanticArea,
                    Labels = labels,
                    DescriptionLabels = descriptionLabels,
                    RawElement = element,
                    UiNode = uiNode,
                    Id = uiNodeElement.Id,
                    ParentId = uiNodeElement.ParentId
                }
            };
        }
        
        /// <summary>
        /// For a group, the highlight is the combined area of the group's member elements. The
        /// semantic area from GetSemanticArea is instead the area of the group's parent.
        /// </summary>
        private static Rectangle GetHighlightArea(IRawUiNodeElement element, bool isSemanticGroup)
        {
            if (!isSemanticGroup)
                return element.Area;

            var groupInfo = element.GroupInfo;
            return groupInfo.Elements.GetArea();
        }

        /// <summary>
        /// For a group, the result is one formatted group label, preferring Label.Text over
        /// TextLabel. Otherwise it is the formatted anchor texts, and Anchor.TextAnchor is used
        /// only when there are no anchors. Blank results are dropped, giving an empty array.
        /// </summary>
        private static string[] GetSemanticDescriptionLabels(IRawUiNodeElement element, bool isSemanticGroup)
        {
            if (isSemanticGroup)
            {
                var groupLabel = (element.GroupInfo.Label?.Text ?? element.GroupInfo.TextLabel).FormatLabel();
                return string.IsNullOrWhiteSpace(groupLabel) ? System.Array.Empty<string>() : new[] { groupLabel };
            }
            else
            {
                var anchors = element.GetAnchors();
                if (!anchors.IsNullOrEmpty())
                    return anchors.Select((e) => e.Text.FormatLabel()).Where((text) => !string.IsNullOrWhiteSpace(text)).ToArray();
                var anchorDescriptor = element.Anchor?.TextAnchor.FormatLabel();
                return string.IsNullOrWhiteSpace(anchorDescriptor) ? System.Array.Empty<string>() : new[] { anchorDescriptor };

            }
        }
        
        /// <summary>
        /// Unlike the description labels, Anchor.TextAnchor is always appended when not blank, for
        /// groups too. For example, anchors A and B with TextAnchor C give [A, B, C] here but [A,
        /// B] as description labels.
        /// </summary>
        private static string[] GetSemanticLabels(IRawUiNodeElement element, bool isSemanticGroup)
        {
            var result = new List<string>();
            if (isSemanticGroup)
            {
                var groupLabel = (element.GroupInfo.Label?.Text ?? element.GroupInfo.TextLabel).FormatLabel();
                if (!string.IsNullOrWhiteSpace(groupLabel))
                    result.Add(groupLabel);
            }
            else
            {
                var anchors = element.GetAnchors();
                if (!anchors.IsNullOrEmpty())
                    result.AddRange(anchors.Select((e) => e.Text.FormatLabel()).Where((text) => !string.IsNullOrWhiteSpace(text)));
            }
            // When Anchor is null, anchorText is null and nothing is added.
            var anchorText = element.Anchor?.TextAnchor.FormatLabel();
            if (!string.IsNullOrWhiteSpace(anchorText))
                result.Add(anchorText);
            
            return result.ToArray();
        }

        /// <summary>
        /// For a group, the node is the group's parent node, matching the parent area used as the
        /// semantic area.
        /// </summary>
        private static IUiNodeX GetSemanticNode(IRawUiNodeElement element, bool isSemanticGroup)
        {
            return isSemanticGroup ? element.GroupInfo.Parent.Node : element.Node;
        }
        
        private static Rectangle GetSemanticArea(IRawUiNodeElement element, bool isSemanticGroup)
        {
            return isSemanticGroup ? element.GroupInfo.Parent.Area : element.Area;
        }
        
        /// <summary>
        /// The checks run in order: the group info type is checked first, then DateTimeInfo, then
        /// ElementType. So an element with both a date-time group and DateTimeInfo becomes
        /// DateTimeGroup, not DateTime.
        /// </summary>
        private static NSemanticElementType GetSemanticElementType(IRawUiNodeElement element)
        {
            if (element.GroupInfo is RadioButtonGroupInfo)
                return NSemanticElementType.RadioGroup;
            if (element.GroupInfo is IDateTimeGroupInfo)
                return NSemanticElementType.DateTimeGroup;
            if (element.DateTimeInfo is not null)
                return NSemanticElementType.DateTime;
            
            return element.ElementType.ToSemanticElementType();
        }
    }
}
