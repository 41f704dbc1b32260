/*
 * Helpers for workflow activities. Display names are read from a localized attribute and cached
 * per type. Reference ids are found by walking the non-public Parent chain up to the root activity
 * and reading that root's non-public id dictionary through reflection. Out arguments are set only
 * after GetCompatibleValue has adapted the value to the argument's type; if setting still fails, a
 * type converter is tried.
 */
using System.Collections.Concurrent;
using System.Reflection;
using UiPath.Activities.Contracts;
using UiPath.UIAutomationNext.Attributes;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Activities;
using System.ComponentModel;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class ActivityExtensions
    {
        /// <summary>
        /// Keyed by the activity's runtime type. A type without the attribute caches null, so the
        /// attribute lookup is not repeated for it either.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, string> s_displayNameCache = new ConcurrentDictionary<Type, string>();

        public static string GetDisplayName(this Activity activity)
        {
            return s_displayNameCache.GetOrAdd(activity.GetType(), t =>
                t.GetCustomAttribute<LocalizedDisplayNameAttribute>()?.DisplayName);
        }

        /// <summary>
        /// Returns null when no root is found, when the root has no id dictionary, or when this
        /// activity has no entry in it.
        /// </summary>
        public static string GetRefId(this Activity activity)
        {
            var dictionary = GetIdRefDictionary(activity);
            if (dictionary is null)
            {
                return null;
            }

            return dictionary.TryGetValue(activity, out var refId) ? refId : null;
        }

        public static IWorkflowRuntime GetWorkflowRuntime(this ActivityContext context)
        {
            // Returns null when the context has no workflow runtime extension.
            return context.GetExtension<IWorkflowRuntime>();
        }

        /// <summary>
        /// Performs a set operation for the Out Argument using the provided value.
        /// It first tries to directly set the value, and if it fails due to invalid operation exception, the value converter is used to convert
        /// the value to the expected type.
        /// It's important to know that Set cast the provided value into the expected type before setting it.
        /// </summary>
        /// <param name="context">Activity context used to set the value.</param>
        /// <param name="argument">The Out Argument to set the value to.</param>
        /// <param name="value">The value to be set.</param>
        public static void Set(this ActivityContext context, OutArgument argument, object value)
        {
            if (argument == null)
            {
                return;
            }

            // The value is adapted first, so argument.Set receives a list or enum shape it can
            // cast.
            var compatibleValue = GetCompatibleValue(argument, value);

            try
            {
                argument.Set(context, compatibleValue);
            }
            catch (InvalidOperationException)
            {
                // Fallback for values that Set cannot cast: the argument type's converter converts
                // the value. If that conversion fails, its exception propagates to the caller.
                argument.Set(context, TypeDescriptor.GetConverter(argument.ArgumentType).ConvertFrom(compatibleValue));
            }
        }

        /// <summary>
        /// Maps common value shapes onto the argument's type. An int 2 that is a defined enum value
        /// becomes that enum member. A List&lt;string&gt; becomes a string[], and a string[]
        /// becomes a List&lt;string&gt;. An empty string becomes null for either list type, or
        /// default(T) for a value type (0 for int). Any other value is returned unchanged.
        /// </summary>
        public static object GetCompatibleValue(Argument argument, object value)
        {
            if (argument.ArgumentType.IsEnum && value is int intValue && Enum.IsDefined(argument.ArgumentType, value))
            {
                return Enum.ToObject(argument.ArgumentType, intValue);
            }

            if (argument.ArgumentType == typeof(string[]))
            {
                if (value is List<string> list)
                {
                    return list.ToArray();
                }

                if (value is string text && text.Length == 0)
                {
                    return null;
                }
            }

            if (argument.ArgumentType == typeof(List<string>))
            {
                if (value is string[] stringArray)
                {
                    return stringArray.ToList();
                }

                if (value is string text && text.Length == 0)
                {
                    return null;
                }
            }

            if (argument.ArgumentType == typeof(string) && value is IEnumerable<string> stringEnum)
            {
                // For example {"a", "b"} becomes "a | b". A plain string is not an
                // IEnumerable<string>, so it never reaches this branch.
                return string.Join(" | ", stringEnum);
            }

            if (argument.ArgumentType.IsValueType && value is string emptyText && emptyText.Length == 0)
            {
                return Activator.CreateInstance(argument.ArgumentType);
            }

            return value;
        }

        private static Activity GetParent(Activity activity)
        {
            if (activity == null)
            {
                return null;
            }

            const BindingFlags BF = BindingFlags.NonPublic | BindingFlags.Instance;
            // Parent is a non-public instance property. If it is missing, or reading it throws,
            // the result is null, which ends the walk in GetRootActivity.
            var prop = activity.GetType().GetProperty("Parent", BF);
            if (prop == null)
            {
                return null;
            }

            try
            {
                return prop.GetValue(activity, null) as Activity;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Follows Parent until it yields null and returns the last non-null activity. The result
        /// is null only for a null input.
        /// </summary>
        private static Activity GetRootActivity(Activity activity)
        {
            Activity rootActivity = null;
            while (activity != null)
            {
                rootActivity = activity;
                activity = GetParent(activity);
            }

            return rootActivity;
        }

        private static Dictionary<object, string> GetIdRefDictionary(Activity activity)
        {
            var root = GetRootActivity(activity);
            if (root == null)
            {
                return null;
            }

            const BindingFlags BF = BindingFlags.NonPublic | BindingFlags.Instance;
            // IdRefDictionary is read from the root's non-public instance property. A value of any
            // other type yields null through the 'as' cast.
            var prop = root.GetType().GetProperty("IdRefDictionary", BF);
            if (prop == null)
            {
                return null;
            }
            else
            {
                return prop.GetValue(root, null) as Dictionary<object, string>;
            }
        }
    }
}
