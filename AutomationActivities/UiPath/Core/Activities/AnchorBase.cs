using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Finds an anchor with its provider and runs its action on the element found next to it.
    /// </summary>
    public class AnchorBase : Activity
    {
        public ActivityAction<Anchor> AnchorProvider { get; set; }
        public ActivityAction<Anchor> Action { get; set; }
        public InArgument<int> AnchorPosition { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
