using System;
using System.ComponentModel;
using System.Reflection;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class ActivityTypeExtensions
    {
        /// <summary>The name an activity type shows: its display name, else its type name.</summary>
        public static string GetDisplayName(this Type type)
        {
            return type.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? type.Name;
        }

        /// <summary>
        /// The value a variable of the type starts with: the default of a value type, null for a
        /// reference type. A type left open has none.
        /// </summary>
        public static bool TryGetDefaultValue(this Type type, out object value)
        {
            value = null;
            if (type.ContainsGenericParameters || type.IsByRef || type.IsPointer)
            {
                return false;
            }

            value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            return true;
        }

        /// <summary>Whether an activity of this type finds its element by its meaning rather than by selectors.</summary>
        public static bool IsSemanticActivity(this SelectionActivityType activityType)
        {
            return activityType is SelectionActivityType.Semantic or SelectionActivityType.SemanticSetValue;
        }
    }
}
