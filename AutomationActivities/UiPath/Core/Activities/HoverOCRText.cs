using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Hovers over a text found on screen with an OCR engine.
    /// </summary>
    public class HoverOCRText : OCRElementActivity
    {
        public InArgument<string> Text { get; set; }
        public InArgument<int> Occurrence { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayMS { get; set; }
    }
}
