using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Waits until an image appears.
    /// </summary>
    public class WaitImageAppear : TargetAsyncActivity, IImageActivity
    {
        public ImageTarget Image { get; set; }
        public OutArgument<UiElement> FoundElement { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
