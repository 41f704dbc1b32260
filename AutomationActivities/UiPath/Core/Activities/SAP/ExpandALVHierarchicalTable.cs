using System.Activities;
using System.Collections.Generic;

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
        /// <summary>The columns of both levels as indicated, each prefixed by its level ("0/", "1/").</summary>
        public List<string> AllColumns { get; set; }
        public List<string> ColumnsLevel0 { get; set; }
        public List<string> ColumnsLevel1 { get; set; }
        /// <summary>False when the focused column is one of the first level.</summary>
        public bool SelectLevel1 { get; set; } = true;
        public OutArgument<UiElement> UiElement { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
