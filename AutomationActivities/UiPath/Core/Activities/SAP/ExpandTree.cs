using System.Activities;
using System.Collections.Generic;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Expands a node of a SAP tree.
    /// </summary>
    public class ExpandTree : TargetAsyncActivity
    {
        public InArgument<string> Item { get; set; }
        /// <summary>The paths of all the nodes of the tree, offered as choices for Item.</summary>
        public List<string> Items { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
