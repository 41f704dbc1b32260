using System;
using System.Reflection;

namespace UiPath.Core.Activities.Attributes
{
    /// <summary>
    /// Tells what a classic activity's target element is picked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TargetPurposeAttribute : Attribute
    {
        public TargetPurposeAttribute(ElementPurpose purpose)
        {
            Purpose = purpose;
        }

        public ElementPurpose Purpose { get; }

        /// <summary>
        /// The purpose the activity type declares, or Default when it declares none.
        /// </summary>
        public static ElementPurpose GetPurpose(Type activityType)
        {
            return activityType?.GetCustomAttribute<TargetPurposeAttribute>()?.Purpose ?? ElementPurpose.Default;
        }
    }
}
