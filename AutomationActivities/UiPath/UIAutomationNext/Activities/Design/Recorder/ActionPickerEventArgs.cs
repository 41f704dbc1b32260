using System;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// The action picked in the action picker: the activity to make, and for a click the kind of
    /// click.
    /// </summary>
    internal class ActionPickerEventArgs : EventArgs
    {
        public ActionPickerEventArgs(SelectionActivityType activityType, NClickType? clickType = null)
        {
            ActivityType = activityType;
            ClickType = clickType;
        }

        public SelectionActivityType ActivityType { get; }

        public NClickType? ClickType { get; }
    }
}
