using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Hovers over an image found in a UI element.
    /// </summary>
    public class HoverImage : TargetAsyncActivity, IImageActivity
    {
        public ImageTarget Image { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayMS { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
