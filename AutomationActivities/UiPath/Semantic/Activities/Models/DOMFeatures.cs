/*
 * Bit flags for DOM element traits, using bits 0 to 7. For example, Checkable|Disabled is 1 + 16 =
 * 17.
 */
namespace UiPath.Semantic.Activities.Models;

[Flags]
internal enum DOMFeatures
{
    None = 0,
    Checkable = 1 << 0,
    Expandable = 1 << 1,
    HasPopup = 1 << 2,
    Focusable = 1 << 3,
    Disabled = 1 << 4,
    Selectable = 1 << 5,
    Readonly = 1 << 6,
    Invalid = 1 << 7
}
