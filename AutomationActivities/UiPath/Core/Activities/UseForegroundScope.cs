using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Keeps a window in front while its body runs.
    /// </summary>
    public class UseForegroundScope : ScopeActivity, ITargetActivity
    {
        public Target Target { get; set; }
        public InArgument<bool> WaitForeground { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
