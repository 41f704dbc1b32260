using System.Activities.Presentation;
using UiPath.Studio.Activities.Api;

namespace UiPath.Shared.Activities.Design.Extensions
{
    /// <summary>
    /// The design host's settings as seen from a designer's editing context.
    /// </summary>
    public static class EditingContextExtensions
    {
        /// <summary>
        /// The setting's value as T; false when the context has no host API, the host has no
        /// settings, no such key, or a value that is not a T.
        /// </summary>
        public static bool TryGetSetting<T>(this EditingContext context, string key, out T value)
        {
            value = default;
            var settings = context?.Services.GetService<IWorkflowDesignApi>()?.Settings;
            if (settings == null)
            {
                return false;
            }

            if (settings.TryGetValue(key, out T read))
            {
                value = read;
                return true;
            }

            return false;
        }
    }
}
