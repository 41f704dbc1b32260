using System.Collections.Generic;

using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.UIAutomationNext.API.Models
{
    /// <summary>
    /// Provides selection project settings.
    /// </summary>
    internal interface ISelectionProjectSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether screenshots are enabled.
        /// </summary>
        public bool IsScreenshotEnabled { get; set; }

        /// <summary>
        /// Targeting settings per technology, keyed by TargetingSettingsType.
        /// </summary>
        public Dictionary<TargetingSettingsType, TargetingSettingsDto> TargetingSettings { get; set; }
    }
}
