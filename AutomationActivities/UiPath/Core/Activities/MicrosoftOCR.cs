using System.Activities;
using System.Drawing;
using UiPath.UIAutomationNext.Attributes;
using UiPath.Vision.OCR;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads text with the local Microsoft engine.
    /// </summary>
    public class MicrosoftOCR : OCREngineActivity
    {
        /// <summary>
        /// English is the default language of the local engine.
        /// </summary>
        [UIAArgumentSetting("en")]
        public override InArgument<string> Language { get; set; }
        [UIAArgumentSetting(1.0)]
        public override InArgument<double> Scale { get; set; }
        public OCRProfile Profile { get; set; }
        public InArgument<Rectangle> FilterRegion { get; set; }
    }
}
