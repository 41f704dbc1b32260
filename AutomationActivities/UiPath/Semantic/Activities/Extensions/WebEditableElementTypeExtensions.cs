/*
 * Maps web editable kinds onto line modes. Text areas and content-editable regions become
 * multi-line, inputs become single-line, and Invalid becomes None.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class WebEditableElementTypeExtensions
    {
        public static EditableElementType ToEditableElementType(this WebEditableElementType webEditableElementType)
        {
            // Any value not listed, including one cast from an unnamed integer, falls through to
            // Unknown.
            return webEditableElementType switch
            {
                WebEditableElementType.TextArea => EditableElementType.MultiLine,
                WebEditableElementType.ContentEditable => EditableElementType.MultiLine,
                WebEditableElementType.Input => EditableElementType.SingleLine,
                WebEditableElementType.Invalid => EditableElementType.None,
                _ => EditableElementType.Unknown   
            };
        }
    }
}
