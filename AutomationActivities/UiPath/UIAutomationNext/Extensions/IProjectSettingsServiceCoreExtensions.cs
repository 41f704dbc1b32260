/*
 * Adds lookups to the core project settings service. Overloads that take a typed setting object
 * pass its Key to the key-based members. Two helpers read particular settings and fall back when a
 * value is absent.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class IProjectSettingsServiceCoreExtensions
    {
        public static bool GetOCREnableAccents(this IProjectSettingsServiceCore service)
        {
            // A null service makes the expression null, and null == true is false, so the result
            // is true only when the lookup succeeds and the stored value is true.
            return service?.TryGetValue<bool>("UiPath.OCR.Activities.UiPathScreenOCR.UseAccents",
                out var useAccents) == true && useAccents;
        }

        /// <summary>
        /// Overload resolution binds service.IsEnabled(string) to the interface member, not back to
        /// this extension, so the call does not recurse.
        /// </summary>
        public static bool IsEnabled(this IProjectSettingsServiceCore service, IProjectSetting setting)
            => service.IsEnabled(setting.Key);

        public static bool TryGetValue<T>(this IProjectSettingsServiceCore service, ProjectSetting<T> setting, out T value)
            => service.TryGetValue(setting.Key, out value);

        /// <summary>How application cards resize their window when the project does not say.</summary>
        public static NWindowResize GetResizeWindow(this IProjectSettingsServiceCore service)
            => service.TryGetValue(Property.ResizeWindow, out var resize) ? resize : Property.ResizeWindow.DefaultValue;
    }
}
