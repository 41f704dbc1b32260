using System;
using UiPath.UIAutomationNext.Triggers;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Watches for the events it was made for until it is disposed.
    /// </summary>
    internal interface IEventMonitor : IDisposable
    {
        event EventHandler<MonitorNativeEventArgs> OnNativeEvent;

        event EventHandler<MonitorUiEventArgs> OnKeyboardEvent;

        event EventHandler<MonitorUiEventArgs> OnMouseEvent;
    }
}
