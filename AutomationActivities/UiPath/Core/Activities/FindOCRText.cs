using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Finds a text on screen with an OCR engine.
    /// </summary>
    public class FindOCRText : OCRElementActivity
    {
        public InArgument<string> Text { get; set; }
        public InArgument<int> Occurrence { get; set; }
        public OutArgument<UiElement> Element { get; set; }
        public ActivityVersion Version { get; set; }
    }
}
