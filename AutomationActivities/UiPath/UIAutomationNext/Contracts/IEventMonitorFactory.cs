using System.Collections.Generic;
using UiPath.UIAutomationNext.Triggers;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Starts the monitors of the triggers; each watches from its start until it is disposed.
    /// </summary>
    internal interface IEventMonitorFactory
    {
        IEventMonitor Create(TriggerHotkeyData hotkey);

        IEventMonitor Create(TriggerClickData click);

        /// <summary>
        /// One monitor for the events of all the selectors.
        /// </summary>
        IEventMonitor Create(IEnumerable<SelectorTriggerNativeEventData> triggers);

        IEventMonitor Create(ElementTriggerNativeEventData trigger);
    }
}
