namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// How the shortcuts of a Keyboard Shortcuts activity are given: recorded one at a time, several
    /// in one recording, or typed by hand.
    /// </summary>
    internal enum KeyboardShortcutState
    {
        RecordShortcut,
        RecordMultiShortcuts,
        Manual
    }
}
