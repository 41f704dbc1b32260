/*
 * Recorder settings that can be set after creation, with property-change notification: hide
 * duration, right-click selection, point options and confirmation.
 */
using System;
using System.ComponentModel;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface IUpdateableRecorderConfiguration : INotifyPropertyChanged
    {
        TimeSpan HideDuration { get; set; }

        bool AllowRightClickSelection { get; set; }

        bool EnablePointOptions { get; set; }

        bool EnableConfirmSelection { get; set; }
    }
}
