using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// What the activities share at run time: their services, taken lazily from the resolver they
    /// are given or from the runtime's own, and their targets and applications, read from the object
    /// repository when they refer to it.
    /// </summary>
    internal static class RuntimeHelper
    {
        public static Lazy<T> CreateService<T>(this IServiceResolver serviceResolver) where T : class
        {
            return new Lazy<T>(() => (serviceResolver ?? RuntimeServiceResolver.Instance).Get<T>());
        }

        /// <summary>
        /// The repository's target for a target that refers to it, with the entry handed to
        /// <paramref name="getAdditionalData"/>; the target itself when the repository has none.
        /// </summary>
        public static TargetAnchorable Resolve(this TargetAnchorable target, Action<IObjectRepositoryTargetData> getAdditionalData = null)
        {
            var entry = ObjectResolver.Resolve<IObjectReference>(target, ObjectRepositoryTargetData.SerializationInfo);
            if (entry?.GetTargetAnchorable() is not { } resolved)
            {
                return target;
            }

            if (entry is IObjectRepositoryTargetData data)
            {
                getAdditionalData?.Invoke(data);
            }

            resolved.Reference = target.Reference;
            resolved.ContentHash = target.ContentHash;
            return resolved;
        }

        /// <summary>
        /// The repository's application for an application that refers to it; the application
        /// itself when the repository has none.
        /// </summary>
        public static TargetApp Resolve(this TargetApp targetApp)
        {
            var entry = ObjectResolver.Resolve<IObjectReference>(targetApp, ObjectRepositoryScreenData.SerializationInfo);
            if (entry?.GetTargetApp() is not { } resolved)
            {
                return targetApp;
            }

            resolved.Reference = targetApp.Reference;
            resolved.ContentHash = targetApp.ContentHash;
            return resolved;
        }
    }
}
