using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Clicks a button of a SAP toolbar.
    /// </summary>
    public class ClickToolbarButton : TargetAsyncActivity
    {
        public InArgument<string> Item { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
