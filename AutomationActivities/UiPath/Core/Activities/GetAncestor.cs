using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Gives back an ancestor of a UI element.
    /// </summary>
    public class GetAncestor : TargetAsyncActivity
    {
        public OutArgument<UiElement> Ancestor { get; set; }
        public InArgument<int> UpLevels { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
