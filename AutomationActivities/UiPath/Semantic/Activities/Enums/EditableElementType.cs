/*
 * Kinds of editable element, numbered 0 (None) to 3 (MultiLine).
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum EditableElementType
{
    None,
    Unknown,
    SingleLine,
    MultiLine
}
