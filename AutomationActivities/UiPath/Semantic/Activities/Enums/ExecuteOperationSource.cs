/*
 * Where an operation started: toolbar, keyboard shortcut or integrated.
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum ExecuteOperationSource
    {
        Toolbar,
        KeyboardShortcut,
        Integrated
    }
}
