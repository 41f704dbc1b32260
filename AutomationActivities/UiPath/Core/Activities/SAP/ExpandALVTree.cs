using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Expands a node of a SAP ALV tree.
    /// </summary>
    public class ExpandALVTree : TargetAsyncActivity
    {
        public InArgument<string> Path { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
