using System.Activities;
using System.Drawing;
using UiPath.UIAutomationNext.Attributes;
using UiPath.Vision.OCR;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads text with the local Google engine.
    /// </summary>
    public class GoogleOCR : OCREngineActivity
    {
        /// <summary>
        /// Defaults to "eng", and the Scale default below is 1.0, which leaves the image size
        /// unchanged.
        /// </summary>
        [UIAArgumentSetting("eng")]
        public override InArgument<string> Language { get; set; }
        [UIAArgumentSetting(1.0)]
        public override InArgument<double> Scale { get; set; }
        public InArgument<string> AllowedCharacters { get; set; }
        public InArgument<string> DeniedCharacters { get; set; }
        public InArgument<bool> Invert { get; set; }
        public OCRProfile Profile { get; set; }
        public InArgument<Rectangle> FilterRegion { get; set; }
    }
}
