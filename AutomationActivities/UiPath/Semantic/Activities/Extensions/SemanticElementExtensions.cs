/*
 * Reads UI details from the raw node behind an ISemanticElement. Each accessor first casts to
 * SemanticElement, so any other implementation (or null) gets null info, no anchors, or
 * UIElementType.Unknown instead of an exception. Anchors found on the raw node are wrapped back
 * into semantic elements through SemanticElementFactory.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class SemanticElementExtensions
    {
        public static IGroupInfo GetGroupInfo(this ISemanticElement element) => (element as SemanticElement)?.RawElement.GroupInfo;

        public static IButtonInfo GetButtonInfo(this ISemanticElement element) => (element as SemanticElement)?.RawElement.ButtonInfo;

        /// <summary>
        /// A missing element or missing button info compares null to Close and returns false.
        /// </summary>
        public static bool IsCloseButton(this ISemanticElement element) => element.GetButtonInfo()?.Type == ButtonType.Close;

        public static IEnumerable<ISemanticElement> GetAnchors(this ISemanticElement element)
        {
            return element is SemanticElement semanticElement
                ? GetAnchors(semanticElement.RawElement)
                    .Select(SemanticElementFactory.CreateSemanticElement)
                : Enumerable.Empty<ISemanticElement>();
        }

        public static UIElementType GetUIElementType(this ISemanticElement element)
        {
            return (element as SemanticElement)?.RawElement.ElementType ?? UIElementType.Unknown;
        }

        private static IEnumerable<IRawUiNodeElement> GetAnchors(IRawUiNodeElement rawUiNodeElement)
        {
            // A grouped node is anchored only by its group label, or has no anchor when that label
            // is null; its own raw anchors are then ignored.
            return rawUiNodeElement.GroupInfo is not null
                ? new[] { rawUiNodeElement.GroupInfo.Label }
                    .Where(el => el != null)
                : rawUiNodeElement.GetAnchors();
        }
    }
}
