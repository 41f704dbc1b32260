using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Triggers;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Watches the given attributes of the SAP sessions (web and desktop) and calls back on each
    /// change. Plain stand-in: the session events come from the native automation driver, which is
    /// not part of this program, so the monitors it starts watch nothing until they are stopped.
    /// </summary>
    internal class SapSessionMonitor
    {
        public IEventMonitor WebMonitorStart(IReadOnlyCollection<string> attributes, Action<EventInfoTriggerArgs> onEvent) => new Monitor();

        public IMonitor WinMonitorStart(IReadOnlyCollection<string> attributes, Action<EventInfoTriggerArgs> onEvent) => new Monitor();

        public void WebMonitorStop(IEventMonitor monitor) => monitor?.Dispose();

        public void WinMonitorStop(IMonitor monitor) => monitor?.Dispose();

        private sealed class Monitor : IEventMonitor, IMonitor
        {
            public event EventHandler<MonitorNativeEventArgs> OnNativeEvent { add { } remove { } }

            public event EventHandler<MonitorUiEventArgs> OnKeyboardEvent { add { } remove { } }

            public event EventHandler<MonitorUiEventArgs> OnMouseEvent { add { } remove { } }

            public void Dispose()
            {
            }
        }
    }
}
