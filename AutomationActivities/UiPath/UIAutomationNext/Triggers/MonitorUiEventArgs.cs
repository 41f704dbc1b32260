using System;

namespace UiPath.UIAutomationNext.Triggers
{
    /// <summary>
    /// A mouse or keyboard event a monitor caught, as the driver reports it.
    /// </summary>
    internal class MonitorUiEventArgs : EventArgs
    {
        public MonitorUiEventArgs(UiEventInfo eventInfo)
        {
            EventInfo = eventInfo;
        }

        public UiEventInfo EventInfo { get; }
    }
}
