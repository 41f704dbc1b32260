using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// Starts the triggers' monitors on the driver's node monitor: each asks the driver to watch its
    /// events and hears what the driver reports for those watches, until it is disposed. A native
    /// event is asked for by its type's name.
    /// </summary>
    internal class EventMonitorFactory : IEventMonitorFactory
    {
        private readonly IUiNodeMonitor _nodeMonitor;

        public EventMonitorFactory(IUiNodeMonitor nodeMonitor)
        {
            _nodeMonitor = nodeMonitor;
        }

        public IEventMonitor Create(TriggerHotkeyData hotkey) =>
            new EventMonitor(_nodeMonitor).Watch(_nodeMonitor.MonitorHotKey(hotkey.Selector, hotkey.Key, (int)hotkey.KeyModifier, hotkey.BlockEvent, hotkey.MatchChildren));

        public IEventMonitor Create(TriggerClickData click) =>
            new EventMonitor(_nodeMonitor).Watch(_nodeMonitor.MonitorClick(click.Selector, (int)click.Button, (int)click.KeyModifier, click.BlockEvent, click.MatchChildren));

        public IEventMonitor Create(IEnumerable<SelectorTriggerNativeEventData> triggers)
        {
            var monitor = new EventMonitor(_nodeMonitor);
            foreach (var trigger in triggers)
            {
                var monitorId = _nodeMonitor.MonitorNativeEventAsync(trigger.Selector, trigger.EventType.ToString(), trigger.EventType.IsCollapsible(),
                    trigger.MatchSync, trigger.MatchChildren, trigger.SearchInvisibleChildren, null).Result;
                monitor.Watch(monitorId, trigger);
            }

            return monitor;
        }

        public IEventMonitor Create(ElementTriggerNativeEventData trigger) =>
            new EventMonitor(_nodeMonitor).Watch(_nodeMonitor.MonitorElementNativeEventAsync(trigger.Node.AsDriver(), trigger.EventType.ToString(),
                trigger.EventType.IsCollapsible(), false, false, false, null).Result);
    }
}
