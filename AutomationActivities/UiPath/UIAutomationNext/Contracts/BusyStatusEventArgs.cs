/*
 * Event data that pairs a busy flag with a status text.
 */
using System;

namespace UiPath.UIAutomationNext.Contracts
{
    internal class BusyStatusEventArgs : EventArgs
    {
        public string Status { get; set; }

        public bool IsBusy { get; set; }
    }
}
