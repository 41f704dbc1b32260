/*
 * Event data for the browser's Completed event, carrying true when a selection was opened and
 * false when cancelled.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models
{
    [ExcludeFromCodeCoverage]
    public class CompletedEventArgs : EventArgs
    {
        public CompletedEventArgs(bool isSuccessful)
        {
            IsSuccessful = isSuccessful;
        }


        public bool IsSuccessful { get; }
    }
}
