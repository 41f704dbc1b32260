using System.Activities;
using System.Collections.Generic;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Finds every match of an image in a UI element.
    /// </summary>
    public class FindImageMatches : TargetAsyncActivity, IImageActivity
    {
        public ImageTarget Image { get; set; }
        public OutArgument<IEnumerable<UiElement>> Matches { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
