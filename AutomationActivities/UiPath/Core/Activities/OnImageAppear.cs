using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Runs its body when an image appears.
    /// </summary>
    public class OnImageAppear : ScopeActivity, ITargetActivity, IImageActivity
    {
        public Target Target { get; set; }
        /// <summary>
        /// The image waited for inside the element the target finds.
        /// </summary>
        public ImageTarget Image { get; set; }
        public OutArgument<UiElement> FoundElement { get; set; }
        public InArgument<bool> RepeatForever { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
