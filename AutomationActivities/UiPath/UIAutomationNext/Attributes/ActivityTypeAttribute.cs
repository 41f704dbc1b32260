using System;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// The selection activity type that an activity class stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityTypeAttribute : Attribute
    {
        public ActivityTypeAttribute(SelectionActivityType activityType)
        {
            ActivityType = activityType;
        }

        public SelectionActivityType ActivityType { get; }
    }
}
