using System;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// Tells the design host in which kinds of project an activity factory is offered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ActivityFilteringAttribute : Attribute
    {
        public ActivityFilteringAttribute(ActivityFilterType filterType)
        {
            FilterType = filterType;
        }

        public ActivityFilterType FilterType { get; }
    }
}
