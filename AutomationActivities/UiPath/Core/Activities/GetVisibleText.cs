using System.Activities;
using System.Collections.Generic;
using System.Drawing;
using UiPath.Core.Activities.Attributes;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Reads the visible text of a UI element.
    /// </summary>
    [TargetPurpose(ElementPurpose.GetText)]
    public class GetVisibleText : TargetAsyncActivity
    {
        public OutArgument<string> Text { get; set; }
        public OutArgument<IEnumerable<KeyValuePair<Rectangle,string>>> WordsInfo { get; set; }
        public InArgument<bool> FormattedText { get; set; }
        /// <summary>
        /// Characters that split the text into words. WordsInfo pairs each word with its rectangle.
        /// </summary>
        public InArgument<string> Separators { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
