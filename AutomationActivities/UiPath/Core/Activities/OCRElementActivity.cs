using System.Activities;
using System.Collections.Generic;
using System.Drawing;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the classic activities that find text on screen with an OCR engine.
    /// </summary>
    public abstract class OCRElementActivity : TargetAsyncActivity
    {
        public ActivityFunc<UiPath.Core.Image, IEnumerable<KeyValuePair<Rectangle,string>>> OCREngine { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
