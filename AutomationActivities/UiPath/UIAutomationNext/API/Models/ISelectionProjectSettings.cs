/*
 * Read-only view of selection project settings: screenshot capture, Java cross-platform support
 * and targeting options per settings type.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.UIAutomationNext.API.Models
{
    internal interface ISelectionProjectSettings
    {
        bool IsScreenshotEnabled { get; }
        /// <summary>
        /// Each targeting settings type maps to its own set of enabled targeting methods.
        /// </summary>
        Dictionary<TargetingSettingsType, TargetingSettingsDto> TargetingSettings { get; }
        bool EnableJavaForCrossPlatform { get; }
    }
}
