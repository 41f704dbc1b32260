using System;
using System.Activities.Presentation.Model;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    /// <summary>
    /// The closest enclosing activity of a type, for a model item or for the collection an
    /// activity is added to.
    /// </summary>
    internal static class ModelItemParentActivityExtensions
    {
        /// <summary>
        /// The closest parent activity of the type, as the activity itself; null when there is none.
        /// </summary>
        public static T GetParentActivityValue<T>(this ModelItem modelItem) where T : class
        {
            return GetParentActivity(modelItem, typeof(T))?.GetCurrentValue() as T;
        }

        /// <summary>
        /// The model item of the closest parent activity of the type; null when there is none.
        /// </summary>
        public static ModelItem GetParentActivity<T>(this ModelItemCollection collection)
        {
            return GetParentActivity(collection, typeof(T));
        }

        private static ModelItem GetParentActivity(ModelItem modelItem, Type activityType)
        {
            for (var parent = modelItem?.Parent; parent != null; parent = parent.Parent)
            {
                if (activityType.IsAssignableFrom(parent.ItemType))
                {
                    return parent;
                }
            }

            return null;
        }
    }
}
