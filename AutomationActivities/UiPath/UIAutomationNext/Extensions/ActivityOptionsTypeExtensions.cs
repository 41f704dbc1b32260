using System;
using System.Reflection;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class ActivityOptionsTypeExtensions
    {
        /// <summary>
        /// The options the activity type or a base type declares; null when none does.
        /// </summary>
        public static IActivityOptions GetActivityOptions(this Type activityType) =>
            activityType?.GetCustomAttribute<ActivityOptionsAttribute>(inherit: true);
    }
}
