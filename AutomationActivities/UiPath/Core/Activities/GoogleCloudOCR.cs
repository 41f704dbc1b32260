using System.Activities;
using System.Drawing;
using UiPath.UIAutomationNext.Attributes;
using UiPath.Vision.OCR;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads text with the Google cloud engine.
    /// </summary>
    public class GoogleCloudOCR : OCREngineActivity
    {
        /// <summary>
        /// Defaults to null, unlike the "eng" of GoogleOCR, so no language is set unless the
        /// workflow gives one.
        /// </summary>
        [UIAArgumentSetting(null)]
        public override InArgument<string> Language { get; set; }
        [UIAArgumentSetting(1.0)]
        public override InArgument<double> Scale { get; set; }
        public InArgument<string> ApiKey { get; set; }
        public InArgument<int> DetectionMode { get; set; }
        /// <summary>
        /// A plain value, so the region is fixed at design time.
        /// </summary>
        public GoogleCloudRegion Region { get; set; }
        public InArgument<bool> ResizeToApiLimits { get; set; }
        public OCRProfile Profile { get; set; }
        public InArgument<Rectangle> FilterRegion { get; set; }
    }
}
