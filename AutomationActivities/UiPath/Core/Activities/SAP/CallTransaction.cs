using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Starts a SAP transaction.
    /// </summary>
    public class CallTransaction : TargetAsyncActivity
    {
        public InArgument<string> Transaction { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
