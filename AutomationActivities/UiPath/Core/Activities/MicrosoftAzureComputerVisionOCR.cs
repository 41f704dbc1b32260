using System.Activities;
using System.Drawing;
using UiPath.UIAutomationNext.Attributes;
using UiPath.Vision.OCR;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads text with the Azure computer vision engine.
    /// </summary>
    public class MicrosoftAzureComputerVisionOCR : OCREngineActivity
    {
        /// <summary>
        /// The default language here is AutoDetect, not the local engine's en.
        /// </summary>
        [UIAArgumentSetting("AutoDetect")]
        public override InArgument<string> Language { get; set; }
        /// <summary>
        /// The default scale of 1.0 leaves the image at its own size.
        /// </summary>
        [UIAArgumentSetting(1.0)]
        public override InArgument<double> Scale { get; set; }
        public InArgument<string> ApiKey { get; set; }
        public InArgument<string> Endpoint { get; set; }
        public OCRProfile Profile { get; set; }
        public InArgument<Rectangle> FilterRegion { get; set; }
    }
}
