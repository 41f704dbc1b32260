using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Tells whether an image is found in a UI element.
    /// </summary>
    public class ImageFound : TargetAsyncActivity, IImageActivity
    {
        public ImageTarget Image { get; set; }
        public OutArgument<bool> Found { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
