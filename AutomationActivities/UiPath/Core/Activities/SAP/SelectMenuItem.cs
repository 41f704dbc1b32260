using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Selects an item of a SAP menu.
    /// </summary>
    public class SelectMenuItem : TargetAsyncActivity
    {
        public InArgument<string> Item { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
