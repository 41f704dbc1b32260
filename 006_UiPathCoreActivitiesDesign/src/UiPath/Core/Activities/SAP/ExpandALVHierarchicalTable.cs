using System.Activities;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Expands the rows of a SAP ALV hierarchical table.
    /// </summary>
    public class ExpandALVHierarchicalTable : TargetAsyncActivity
    {
        public InArgument<string> ColumnNameLevel0 { get; set; }
        public InArgument<string> ColumnNameLevel1 { get; set; }
        public InArgument<string> ColumnValueLevel0 { get; set; }
        public InArgument<string> ColumnValueLevel1 { get; set; }
        public InArgument<string> FocusedColumn { get; set; }
        public OutArgument<UiElement> UiElement { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
