using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UiPath.UIAutomationNext.PropertySettings
{
    /// <summary>
    /// The values the project sets for the activities' settings, read from the design host.
    /// </summary>
    internal static class ProjectSettings
    {
        /// <summary>
        /// The project's value of the key; the value stays as given when the project does not set
        /// it.
        /// </summary>
        public static bool TryGetValue<T>(string key, ref T value)
        {
            if (!UiPath.Shared.Contracts.PropertySettings.TryGetSettingsValue(key, out T read))
            {
                return false;
            }

            value = read;
            return true;
        }

        /// <summary>
        /// The project's value of the setting; its default when the project does not set it.
        /// </summary>
        public static bool TryGetValue<T>(ProjectSetting<T> setting, out T value)
        {
            value = setting.DefaultValue;
            return TryGetValue(setting.Key, ref value);
        }

        /// <summary>
        /// The settings of the package by section, as <see cref="Property"/> declares them; with
        /// the computer vision scope's settings after them when asked. Without the common sections
        /// the Generic section, which every package shares, is left out.
        /// </summary>
        public static List<(string Name, List<IProjectSetting> Settings)> GetProjectSettings(bool withCv, bool ignoreCommonSections)
        {
            var sections = typeof(Property).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(field => field.GetValue(null))
                .OfType<IProjectSetting>()
                .GroupBy(setting => setting.Section)
                .Where(section => !ignoreCommonSections || section.Key != GenericSection)
                .Select(section => (section.Key, section.ToList()))
                .ToList();

            if (withCv)
            {
                var cvScope = nameof(CvProjectSection.CvScope);
                sections.Add((cvScope, new List<IProjectSetting>
                {
                    new ProjectSetting<string>(CvProjectSetting.Server.GetKey(), cvScope, nameof(CvProjectSetting.Server)),
                    new ProjectSetting<string>(CvProjectSetting.ApiKey.GetKey(), cvScope, nameof(CvProjectSetting.ApiKey)),
                    new ProjectSetting<bool>(CvProjectSetting.UseLocalServer.GetKey(), cvScope, nameof(CvProjectSetting.UseLocalServer))
                }));
            }

            return sections;
        }

        /// <summary>
        /// A message that names the targeting-methods section of the project settings it is about.
        /// </summary>
        public static string FormatCategoryAndTargetMethodSection(string format, string section)
            => string.Format(format, string.IsNullOrEmpty(section) ? GenericSection : section);

        private const string GenericSection = "Generic";
    }
}
