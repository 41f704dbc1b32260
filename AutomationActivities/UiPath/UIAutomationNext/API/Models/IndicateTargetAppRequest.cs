/*
 * Carries project settings on request payloads. The abstract base adds settable screenshot, Java
 * and targeting settings to BaseRequestPayload and satisfies ISelectionProjectSettings.
 * TargetingSettingsDto holds the per-type method flags, and IndicateTargetAppRequest tags the
 * request with its type name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models
{
    public abstract class RequestPayloadWithPrjSettings : BaseRequestPayload, ISelectionProjectSettings
    {
        public bool IsScreenshotEnabled { get; set; }
        public bool EnableJavaForCrossPlatform { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null unless a caller assigns it.
        /// </summary>
        public Dictionary<Enums.TargetingSettingsType, TargetingSettingsDto> TargetingSettings { get; set; }
    }

    public class TargetingSettingsDto
    {
        public bool EnableSelector { get; set; }
        public bool EnableFuzzySelector { get; set; }
        public bool EnableImage { get; set; }
        public bool EnableComputerVision { get; set; }
        public bool IgnoreSelectorsWithIdx { get; set; }
    }
}

namespace UiPath.UIAutomationNext.API.Models.ObjectRepositoryDesigners
{
    internal class IndicateTargetAppRequest : RequestPayloadWithPrjSettings
    {
        /// <summary>
        /// Json.NET skips static members unless they carry JsonProperty, so the attribute makes the
        /// output include RequestType with the value "IndicateTargetAppRequest".
        /// </summary>
        [JsonProperty]
        public static string RequestType { get; } = nameof(IndicateTargetAppRequest);
    }
}
