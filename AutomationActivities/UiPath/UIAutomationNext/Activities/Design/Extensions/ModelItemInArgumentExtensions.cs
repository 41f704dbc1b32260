using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    /// <summary>
    /// The literal value that an in argument of an activity holds, read through its model item. An
    /// argument bound to a variable or any other expression has no value.
    /// </summary>
    internal static class ModelItemInArgumentExtensions
    {
        /// <summary>
        /// The literal of a value-type argument, or null when the property is missing, unset or not
        /// a literal.
        /// </summary>
        public static T? GetInArgumentValue<T>(this ModelItem modelItem, string propertyName) where T : struct
        {
            return (modelItem?.Properties[propertyName]?.ComputedValue as InArgument<T>).GetInArgumentValue();
        }

        /// <summary>
        /// The literal text of a string argument, or null. With reload, the argument is read from
        /// the activity itself instead of the model tree, so a value set on the activity outside
        /// the designer is seen.
        /// </summary>
        public static string GetInArgumentValue(this ModelItem modelItem, string propertyName, bool reload = false)
        {
            if (modelItem == null)
            {
                return null;
            }

            InArgument<string> argument;
            if (reload)
            {
                var activity = modelItem.GetCurrentValue();
                argument = activity?.GetType().GetProperty(propertyName)?.GetValue(activity) as InArgument<string>;
            }
            else
            {
                argument = modelItem.Properties[propertyName]?.ComputedValue as InArgument<string>;
            }

            return argument.GetInArgumentValue();
        }

        /// <summary>
        /// False, with the default value, when the property is missing or its argument holds no literal.
        /// </summary>
        public static bool TryGetInArgumentValue<T>(this ModelItem modelItem, string propertyName, out T value)
        {
            value = default;
            return modelItem?.Properties[propertyName]?.ComputedValue is InArgument<T> argument && argument.TryGetInArgumentValue(out value);
        }

        /// <summary>
        /// Makes the in argument of the property hold the value as a literal; null clears it.
        /// </summary>
        public static void SetInArgumentValue<T>(this ModelItem modelItem, string propertyName, T value)
        {
            modelItem?.Properties[propertyName]?.SetValue(value == null ? null : new InArgument<T>(value));
        }

        /// <summary>
        /// Sets the literal only when the argument does not already hold that value, so no change is
        /// recorded for it otherwise.
        /// </summary>
        public static void SetIfChanged<T>(this ModelItem modelItem, string propertyName, T value)
        {
            // A plain property takes the value itself.
            var property = modelItem?.Properties[propertyName];
            if (property != null && !typeof(InArgument).IsAssignableFrom(property.PropertyType))
            {
                if (!Equals(property.ComputedValue, value))
                {
                    property.SetValue(value);
                }

                return;
            }

            var argument = property?.ComputedValue as InArgument<T>;
            if ((argument == null && value == null) || (argument.TryGetInArgumentValue(out var current) && Equals(current, value)))
            {
                return;
            }

            modelItem.SetInArgumentValue(propertyName, value);
        }
    
        /// <summary>
        /// The same for a value of no known type, such as null.
        /// </summary>
        public static void SetIfChanged(this ModelItem modelItem, string propertyName, object value) => modelItem.SetIfChanged<object>(propertyName, value);
    }
}
