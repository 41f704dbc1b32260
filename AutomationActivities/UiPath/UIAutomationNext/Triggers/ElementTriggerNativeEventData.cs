using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// A native event watched on an element already found, such as a browser tab.
    /// </summary>
    internal class ElementTriggerNativeEventData
    {
        public IUiNodeX Node { get; set; }

        public NNativeEventType EventType { get; set; }
    }
}
