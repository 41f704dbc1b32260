/*
 * Reads the debug-detections setting from the configuration that Get returns, on every call, with
 * no caching at this level.
 */
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class IConfigServiceExtensions
    {
        public static bool IsDebugDetectionsEnabled(this IConfigService configService) =>
            configService.Get().Settings.EnableDebugDetections;
    }
}
