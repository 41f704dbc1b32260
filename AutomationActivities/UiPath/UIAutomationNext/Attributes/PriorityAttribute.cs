using System;

namespace UiPath.UIAutomationNext.Attributes
{
    /// <summary>
    /// Ranks an enum field against its siblings; the higher the value, the more the field weighs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class PriorityAttribute : Attribute
    {
        public PriorityAttribute(int priority)
        {
            Priority = priority;
        }

        public int Priority { get; }
    }
}
