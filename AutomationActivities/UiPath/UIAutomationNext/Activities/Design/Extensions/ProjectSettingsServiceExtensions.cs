/*
 * Turns a project setting's stored value into placeholder text. The ProjectSetting overload passes
 * its section and name to the string overload. That overload reads the value and formats it by a
 * fixed precedence: seconds hint first, then enum display name, then the primitive "default is"
 * text, then plain ToString.
 */
using System;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class ProjectSettingsServiceExtensions
    {
        public static string GetPlaceholder<T>(this IProjectSettingsService projectSettingsService, ProjectSetting<T> setting, PlaceholderFormatHint formatHint = PlaceholderFormatHint.None)
        {
            return projectSettingsService.GetPlaceholder<T>(setting.Section, setting.Name, formatHint);
        }

        public static string GetPlaceholder<T>(this IProjectSettingsService projectSettingsService, string section, string property, PlaceholderFormatHint formatHint = PlaceholderFormatHint.None)
        {
            // When TryGetValue fails, null is returned before any formatting.
            if (!projectSettingsService.TryGetValue<T>(Property.Get(section, property), out var value))
            {
                return null;
            }

            // The seconds hint wins over the type checks. A value whose text is "1" gets the
            // singular string, while 30, for example, is formatted into the plural seconds string.
            if (formatHint == PlaceholderFormatHint.Seconds)
            {
                return value.ToString() == "1" ? UiPath_UIAutomationNext.PlaceholderDefaultIsOneSecond : string.Format(UiPath_UIAutomationNext.PlaceholderDefaultIsSeconds, value);
            }

            // Enum values are rendered through GetDisplayName instead of the "default is" format.
            if (typeof(T).IsEnum)
            {
                return (value as Enum).GetDisplayName();
            }

            // Primitive types such as int or bool use the "default is" format. String and other
            // non-primitive types fall through to plain ToString.
            if (typeof(T).IsPrimitive)
            {
                return string.Format(UiPath_UIAutomationNext.PlaceholderDefaultIs, value);
            }

            return value.ToString();
        }
    }
}
