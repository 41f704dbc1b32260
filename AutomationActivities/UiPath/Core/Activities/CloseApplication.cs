using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Closes an application.
    /// </summary>
    public class CloseApplication : TargetAsyncActivity
    {
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
