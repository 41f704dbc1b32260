using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// A key, with its modifiers, watched in the elements a selector finds or anywhere.
    /// </summary>
    internal class TriggerHotkeyData
    {
        public string Key { get; set; }

        public NKeyModifiers KeyModifier { get; set; }

        /// <summary>
        /// The key press is kept from the application.
        /// </summary>
        public bool BlockEvent { get; set; }

        public bool MatchChildren { get; set; }

        public NKeyTriggerMode Mode { get; set; }

        /// <summary>
        /// Null or empty for a key pressed anywhere.
        /// </summary>
        public string Selector { get; set; }
    }
}
