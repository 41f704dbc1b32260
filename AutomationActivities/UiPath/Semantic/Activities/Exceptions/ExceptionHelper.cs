using System;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Exceptions
{
    /// <summary>
    /// The parts of the messages of failed service requests: what was asked, and how long to wait
    /// before asking again.
    /// </summary>
    internal static class ExceptionHelper
    {
        public static string GetRequestType(DetectionType detectionType) => detectionType.GetDisplayName();

        /// <summary>
        /// Seconds as the largest whole unit they make, such as "45 seconds", "2 minutes" or "1 hour".
        /// </summary>
        public static string GetWaitTime(double seconds)
        {
            var wait = TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling(seconds)));
            return wait.TotalHours >= 1 ? Unit((int)wait.TotalHours, "hour")
                : wait.TotalMinutes >= 1 ? Unit((int)wait.TotalMinutes, "minute")
                : Unit((int)wait.TotalSeconds, "second");
        }

        private static string Unit(int count, string unit) => count == 1 ? $"1 {unit}" : $"{count} {unit}s";
    }
}
