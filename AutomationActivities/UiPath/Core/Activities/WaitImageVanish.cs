using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Waits until an image vanishes.
    /// </summary>
    public class WaitImageVanish : TargetAsyncActivity, IImageActivity
    {
        public ImageTarget Image { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
