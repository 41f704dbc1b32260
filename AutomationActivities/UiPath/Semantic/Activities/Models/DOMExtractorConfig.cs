/*
 * Default settings for DOM extraction: iframe patterns for captchas and ads, and words to treat as
 * checkbox yes/no labels.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal class DOMExtractorConfig
    {
        public CheckboxData CheckboxData { get; set; } = new CheckboxData();
        public AdsData Ads { get; init; } = new AdsData();
        public CaptchaData Captcha { get; init; } = new CaptchaData();
    }

    internal class CaptchaData
    {
        /// <summary>
        /// A one-entry default list of iframe URL patterns, with '*' at both ends.
        /// </summary>
        public string[] IFrameUrls { get; init; } = { "*google.com/recaptcha*" };
    }

    internal class CheckboxData
    {
        /// <summary>
        /// The default holds four labels, and the setter lets callers replace the whole array.
        /// </summary>
        public string[] YesNoLabels { get; set; } = new string[] { "yes", "no", "on", "off" };
    }

    internal class AdsData
    {
        public string[] IFrameIds { get; init; } = { "google_ads_iframe_*" };
    }
}
