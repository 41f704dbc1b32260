using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Triggers;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Watches the given attributes of the SAP sessions (web and desktop) and calls back on each
    /// change: each monitor asks a node monitor of the driver for the value changes
    /// (NSapDomValueChanged) of every element on the desktop, and hands on those of its attributes,
    /// with the element's selector as the session.
    /// </summary>
    internal class SapSessionMonitor
    {
        private readonly IUiNodeMonitor _nodeMonitor = UiFactory.Instance.CreateNodeMonitor();

        public IEventMonitor WebMonitorStart(IReadOnlyCollection<string> attributes, Action<EventInfoTriggerArgs> onEvent) => Start(attributes, onEvent);

        public IMonitor WinMonitorStart(IReadOnlyCollection<string> attributes, Action<EventInfoTriggerArgs> onEvent) => Start(attributes, onEvent);

        public void WebMonitorStop(IEventMonitor monitor) => monitor?.Dispose();

        public void WinMonitorStop(IMonitor monitor) => monitor?.Dispose();

        private Monitor Start(IReadOnlyCollection<string> attributes, Action<EventInfoTriggerArgs> onEvent)
        {
            var monitor = new Monitor(_nodeMonitor);
            monitor.OnNativeEvent += (_, e) =>
            {
                var change = e.GetTriggerArguments<SapWebPageMonitorArgs>();
                var changed = change.ChangedAttributes.Select((name, i) => (Name: name, Value: change.ChangedAttributeValues[i]))
                    .Where(attribute => attributes.Contains(attribute.Name)).ToDictionary(attribute => attribute.Name, attribute => attribute.Value);
                if (changed.Count > 0)
                {
                    var session = new SapSessionAttributesInfo { SourceSession = e.Node?.AsDriver().GetSelector(false), Attributes = changed };
                    onEvent(new EventInfoTriggerArgs(EventInfo.FromSapSessionAttributes(session)));
                }
            };
            monitor.Watch(_nodeMonitor.MonitorElementNativeEvent(AutomationDriver.Desktop, nameof(NNativeEventType.NSapDomValueChanged), false, false, true, true, null));
            return monitor;
        }

        private sealed class Monitor : EventMonitor, IMonitor
        {
            public Monitor(IUiNodeMonitor nodeMonitor)
                : base(nodeMonitor)
            {
            }
        }
    }
}
