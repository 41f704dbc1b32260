using System;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class WebElementDataExtensions
    {
        private const string LabelTag = "LABEL";

        public static bool IsInputElement(this WebElementData element) => element.ElementType.IsInputElement();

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
