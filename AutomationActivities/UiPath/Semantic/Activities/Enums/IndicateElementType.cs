/*
 * How an element is indicated: directly, from the clipboard, or by global shortcut.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum IndicateElementType
{
    Indicate,
    Clipboard,
    GlobalShortcut
}
