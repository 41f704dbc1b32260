using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Runs its body on a cell of a SAP table.
    /// </summary>
    public class CellScope : ScopeActivity
    {
        public InArgument<string> ColumnName { get; set; }
        public InArgument<int> RowNumber { get; set; }
        public InArgument<UiElement> TableRow { get; set; }
    }
}
