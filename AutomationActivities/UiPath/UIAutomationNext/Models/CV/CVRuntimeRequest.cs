using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// An image to analyze with computer vision: what to find in it, at which scale, when a cached
    /// analysis may be reused, and on which server and OCR engine.
    /// </summary>
    internal class CVRuntimeRequest
    {
        public CvAnalysisType AnalysisType { get; set; }

        public double ScaleFactor { get; set; } = 1;

        public CacheMatchingMode CacheMatching { get; set; }

        public Image Image { get; set; }

        public ServerSettings CustomServer { get; set; }

        public OCREngineData OCREngine { get; set; }
    }
}
