/*
 * Stores user preferences and counters persisted as JSON with Newtonsoft.Json, plus helpers for
 * the window position and shortcut dictionaries. The getters return null when the dictionary is
 * missing or lacks the key. The setters create the dictionary on first use and overwrite any
 * existing entry.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class UserSettings
{
        /// <summary>
        /// Left out of the JSON when null, like the other members marked this way.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long[] TrialNotifications { get; set; }

        public long FirstTimeTutorial { get; set; }

        public string FirstTimeMapperTutorialSteps { get; set; }

        public long FirstTimeExtractorsTutorial { get; set; }

        public bool MarketingConsentEnabled { get; set; }

        public bool MarketingConsentSent { get; set; }

        public int NumberOfOpenedMappersWithExtractorsPanel { get; set; }

        public int NumberOfChangedExtractors { get; set; }

        public int WatchedTransformationsVideoTutorialCount { get; set; }

        public int WatchedExtractorsPanelVideoTutorialCount { get; set; }

        /// <summary>
        /// Keyed by window type string and read and written through GetWindowPosition and
        /// SetWindowPosition.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, System.Drawing.Point> WindowPositions { get; set; }

        /// <summary>
        /// Keyed by shortcut id and accessed through GetShortcuts and SetShortcuts.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<int, string> Shortcuts { get; set; }

        public int[] MessageIds { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DUModel[] DUModels { get; set; }

        /// <summary>
        /// The initializer gives Stable when the JSON has no value for this property.
        /// </summary>
        public AutoUpdateChannel AutoUpdateChannel { get; set; } = AutoUpdateChannel.Stable;

        public bool EnableExtractTable { get; set; } = false;

        /// <summary>
        /// Populate makes the deserializer set true from DefaultValue when the property is absent
        /// from the JSON, and a null value is ignored, leaving the initializer's true.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate, NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(true)]
        public bool AutohideAfterPaste { get; set; } = true;

        public bool AlwaysShowDataMapper { get; set; } = false;

        public bool MapperCopiedDataIsExpanded { get; set; }

        public int MapperCopiedDataSelectedTabId { get; set; }

        public int MapperCopiedDataWidth { get; set; }

        /// <summary>
        /// Returns a nullable Point so a missing entry can be told apart from a stored (0,0).
        /// </summary>
        public System.Drawing.Point? GetWindowPosition(string windowType)
        {
            return WindowPositions == null || !WindowPositions.ContainsKey(windowType) ? null : WindowPositions[windowType];
        }

        public void SetWindowPosition(string windowType, System.Drawing.Point point)
        {
            if (WindowPositions == null)
            {
                WindowPositions = new Dictionary<string, System.Drawing.Point>();
            }

            WindowPositions[windowType] = point;
        }

        public string GetShortcuts(int shortcutId)
        {
            return Shortcuts == null || !Shortcuts.ContainsKey(shortcutId) ? null : Shortcuts[shortcutId];
        }

        public void SetShortcuts(int shortcutId, string shortcut)
        {
            if (Shortcuts == null)
            {
                Shortcuts = new Dictionary<int, string>();
            }

            Shortcuts[shortcutId] = shortcut;
        }
}
