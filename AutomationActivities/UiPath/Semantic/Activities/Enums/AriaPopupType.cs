/*
 * Popup kinds matching ARIA popup roles; None, value 0, is the default.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum AriaPopupType
{
    None,
    Menu,
    Listbox,
    Tree,
    Grid,
    Dialog
}
