using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires on a keyboard shortcut.
    /// </summary>
    public class HotkeyTrigger : TriggerActivity
    {
        public InArgument<string> Key { get; set; }
        /// <summary>
        /// A plain value, so the modifiers are fixed at design time, while Key can come from a
        /// variable.
        /// </summary>
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<bool> UseWindowsHotKey { get; set; }
        public InArgument<int> EventMode { get; set; }
    }
}
