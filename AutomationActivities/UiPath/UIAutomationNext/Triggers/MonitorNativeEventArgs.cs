using System;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// A native event a monitor caught: its data as JSON, the trigger that watched for it, and the
    /// element it happened on, serialized or as a node.
    /// </summary>
    internal class MonitorNativeEventArgs : EventArgs
    {
        public string EventData { get; set; }

        /// <summary>
        /// Null for an event watched on an element rather than by selector.
        /// </summary>
        public SelectorTriggerNativeEventData TriggerData { get; set; }

        public string NodeData { get; set; }

        public IUiNodeX Node { get; set; }
    }
}
