using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// One trigger's watches on the driver's node monitor: the events that the driver reports for
    /// them are handed on, and disposing stops them. The driver's other watches are not heard.
    /// </summary>
    internal class EventMonitor : IEventMonitor
    {
        private readonly IUiNodeMonitor _nodeMonitor;
        private readonly IUiNodeMonitorEvents_Event _nodeMonitorEvents;
        /// <summary>
        /// The selector trigger that each watch was started for; null for the other watches.
        /// </summary>
        private readonly Dictionary<int, SelectorTriggerNativeEventData> _watches = new Dictionary<int, SelectorTriggerNativeEventData>();

        public EventMonitor(IUiNodeMonitor nodeMonitor)
        {
            _nodeMonitor = nodeMonitor;
            // The monitor object must also implement IUiNodeMonitorEvents_Event, or this cast
            // throws InvalidCastException.
            _nodeMonitorEvents = (IUiNodeMonitorEvents_Event)nodeMonitor;
            _nodeMonitorEvents.NativeEvent += OnDriverNativeEvent;
            _nodeMonitorEvents.MouseEvent += OnDriverMouseEvent;
            _nodeMonitorEvents.KeyboardEvent += OnDriverKeyboardEvent;
        }

        public event EventHandler<MonitorNativeEventArgs> OnNativeEvent;

        public event EventHandler<MonitorUiEventArgs> OnKeyboardEvent;

        public event EventHandler<MonitorUiEventArgs> OnMouseEvent;

        /// <summary>
        /// Records a watch id returned by the driver, so that events with that id are passed on. A
        /// repeated id replaces its trigger. Returns this so that creation and Watch can be
        /// chained.
        /// </summary>
        public EventMonitor Watch(int monitorId, SelectorTriggerNativeEventData trigger = null)
        {
            lock (_watches)
            {
                _watches[monitorId] = trigger;
            }

            return this;
        }

        public void Dispose()
        {
            // The handlers are detached before the watches are stopped, so no event is passed on
            // while stopping.
            _nodeMonitorEvents.NativeEvent -= OnDriverNativeEvent;
            _nodeMonitorEvents.MouseEvent -= OnDriverMouseEvent;
            _nodeMonitorEvents.KeyboardEvent -= OnDriverKeyboardEvent;

            int[] monitorIds;
            lock (_watches)
            {
                // The ids are copied under the lock, and the driver is called outside it.
                monitorIds = _watches.Keys.ToArray();
                _watches.Clear();
            }

            foreach (var monitorId in monitorIds)
            {
                // Dispose does not wait for these stops to finish.
                _nodeMonitor.StopMonitorAsync(monitorId);
            }
        }

        private void OnDriverNativeEvent(int monitorId, string eventData, UiNode node, string nodeData)
        {
            // An id not recorded here belongs to another watch on the shared driver and is
            // dropped.
            if (TryGetWatch(monitorId, out var trigger))
            {
                // The node is wrapped only when the driver sends one. NodeData is passed on as
                // given.
                OnNativeEvent?.Invoke(this, new MonitorNativeEventArgs
                {
                    EventData = eventData,
                    TriggerData = trigger,
                    NodeData = nodeData,
                    Node = node == null ? null : new UiNodeX(node),
                });
            }
        }

        private void OnDriverMouseEvent(int monitorId, UiEventInfo eventInfo)
        {
            // Mouse and keyboard events carry no trigger, so only the id is checked.
            if (TryGetWatch(monitorId, out _))
            {
                OnMouseEvent?.Invoke(this, new MonitorUiEventArgs(eventInfo));
            }
        }

        private void OnDriverKeyboardEvent(int monitorId, UiEventInfo eventInfo)
        {
            if (TryGetWatch(monitorId, out _))
            {
                OnKeyboardEvent?.Invoke(this, new MonitorUiEventArgs(eventInfo));
            }
        }

        private bool TryGetWatch(int monitorId, out SelectorTriggerNativeEventData trigger)
        {
            // The event callbacks may run at the same time as Watch or Dispose.
            lock (_watches)
            {
                return _watches.TryGetValue(monitorId, out trigger);
            }
        }
    }
}
