using System;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action on the object and gives the object back, so that it can be set up where
        /// it is made.
        /// </summary>
        public static T Apply<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }

        /// <summary>
        /// Runs the action only on an object that is there.
        /// </summary>
        public static void IfNotNull<T>(this T value, Action<T> action) where T : class
        {
            if (value != null)
            {
                action(value);
            }
        }
    }
}
