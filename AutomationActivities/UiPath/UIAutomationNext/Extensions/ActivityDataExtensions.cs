using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class ActivityDataExtensions
    {
        /// <summary>
        /// A shallow copy of the data with its texts replaced: the text that Type Into types, the
        /// value that Set Value sets (the text when no value is given). The original, which the
        /// activity runs with, stays as it is. Null when the data isn't of type T.
        /// </summary>
        public static T Clone<T>(this IActivityData data, string text, string value = null) where T : class, IActivityData
        {
            if (data is ISetValueData setValue)
            {
                return setValue.Clone(value ?? text) as T;
            }

            var clone = (data as ActivityData)?.ShallowCopy();
            if (clone is TypeIntoData typeInto)
            {
                typeInto.Text = text;
            }

            return clone as T;
        }
    }
}
