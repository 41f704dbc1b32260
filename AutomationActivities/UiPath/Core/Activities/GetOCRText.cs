using System.Activities;
using System.Collections.Generic;
using System.Drawing;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads the text of a UI element with an OCR engine.
    /// </summary>
    [TargetPurpose(ElementPurpose.GetText)]
    public class GetOCRText : OCRElementActivity
    {
        public OutArgument<string> Text { get; set; }
        public OutArgument<IEnumerable<KeyValuePair<Rectangle,string>>> WordsInfo { get; set; }
    }
}
