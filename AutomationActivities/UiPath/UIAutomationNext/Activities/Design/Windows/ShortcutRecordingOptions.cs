using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    /// <summary>
    /// What the shortcut recording window records into, and whether it records several shortcuts.
    /// </summary>
    internal class ShortcutRecordingOptions
    {
        public ShortcutInfoList HotkeySequence { get; init; }

        public bool IsRecordingMultipleShortcuts { get; init; }
    }
}
