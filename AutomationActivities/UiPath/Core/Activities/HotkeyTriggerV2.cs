using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope on a keyboard shortcut.
    /// </summary>
    public class HotkeyTriggerV2 : Activity
    {
        public InArgument<string> Key { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<bool> UseWindowsHotKey { get; set; }
    }
}
