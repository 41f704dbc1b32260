/*
 * Sixteen anchor source kinds, implicitly numbered 0 to 15, so reordering renumbers them.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum DOMAutoAnchorType
{
    LabelFor,
    AriaLabelledBy,
    LabelParent,
    Sibling,
    LabelByPosition,
    Placeholder,
    AriaLabel,
    HiddenLabel,
    Self,
    Value,
    Name,
    Framework,
    Title,
    Alt,
    Legend,
    Pattern
}
