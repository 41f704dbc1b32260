using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// A mouse button, with its modifier keys, watched in the elements a selector finds.
    /// </summary>
    internal class TriggerClickData
    {
        public NMouseButton Button { get; set; }

        public NKeyModifiers KeyModifier { get; set; }

        /// <summary>
        /// The click is kept from the application.
        /// </summary>
        public bool BlockEvent { get; set; }

        public bool MatchChildren { get; set; }

        public NClickTriggerMode Mode { get; set; }

        public string Selector { get; set; }
    }
}
