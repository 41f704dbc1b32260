using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Expands a node of a SAP tree.
    /// </summary>
    public class ExpandTree : TargetAsyncActivity
    {
        public InArgument<string> Item { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
