using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Clicks a text found on screen with an OCR engine.
    /// </summary>
    public class ClickOCRText : OCRElementActivity
    {
        public InArgument<string> Text { get; set; }
        public InArgument<int> Occurrence { get; set; }
        public ClickType ClickType { get; set; }
        public MouseButton MouseButton { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayMS { get; set; }
    }
}
