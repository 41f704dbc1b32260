namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// A native event watched on the elements a selector finds.
    /// </summary>
    internal class SelectorTriggerNativeEventData
    {
        public string Selector { get; set; }

        public NNativeEventType EventType { get; set; }

        /// <summary>
        /// The event is reported while the application waits, so the trigger runs before the
        /// application goes on.
        /// </summary>
        public bool MatchSync { get; set; }

        /// <summary>
        /// Events of the element's descendants count too.
        /// </summary>
        public bool MatchChildren { get; set; }

        public bool SearchInvisibleChildren { get; set; }
    }
}
