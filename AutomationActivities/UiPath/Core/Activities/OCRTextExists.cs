using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Tells whether a text is found on screen with an OCR engine.
    /// </summary>
    public class OCRTextExists : OCRElementActivity
    {
        public InArgument<string> Text { get; set; }
        public InArgument<int> Occurrence { get; set; }
        public OutArgument<bool> Result { get; set; }
    }
}
