using System.Activities;
using System.Collections.Generic;
using System.Drawing;
using UiPath.OCR.Contracts;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Base of the OCR engines: reads the text of an image.
    /// </summary>
    public abstract class OCREngineActivity : Activity<IEnumerable<KeyValuePair<Rectangle,string>>>, IOCREngineActivity
    {
        public InArgument<UiPath.Core.Image> Image { get; set; }
        public virtual InArgument<string> Language { get; set; }
        public virtual InArgument<double> Scale { get; set; }
        public OutArgument<string> Text { get; set; }
        public InArgument<bool> ExtractWords { get; set; }
    }
}
