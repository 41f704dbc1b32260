using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class NSemanticElementTypeExtensions
    {
        /// <summary>
        /// The taxonomy of a semantic repository element is the name of its semantic type.
        /// </summary>
        public static string ToTaxonomyType(this NSemanticElementType elementType) => elementType.ToString();

        /// <summary>
        /// The elements that take a value: text, password and date fields, drop-downs, check boxes,
        /// radio buttons and their groups.
        /// </summary>
        public static bool IsInput(this NSemanticElementType elementType)
        {
            switch (elementType)
            {
                case NSemanticElementType.TextBox:
                case NSemanticElementType.Password:
                case NSemanticElementType.DateTime:
                case NSemanticElementType.DateTimeGroup:
                case NSemanticElementType.Year:
                case NSemanticElementType.Dropdown:
                case NSemanticElementType.Checkbox:
                case NSemanticElementType.RadioButton:
                case NSemanticElementType.RadioGroup:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The elements that stand for a group of others (radio buttons, the parts of a date).
        /// </summary>
        public static bool IsGroup(this NSemanticElementType elementType) =>
            elementType is NSemanticElementType.RadioGroup or NSemanticElementType.DateTimeGroup;
    }
}
