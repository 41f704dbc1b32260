using System.Windows;

namespace UiPath.Shared.Activities.Design.Extensions
{
    public static class FreezableExtensions
    {
        /// <summary>
        /// Freezes the object when it can be frozen, so it can be shared across threads; gives it back.
        /// </summary>
        public static T TryFreeze<T>(this T freezable) where T : Freezable
        {
            if (freezable != null && freezable.CanFreeze)
                freezable.Freeze();
            return freezable;
        }
    }
}
