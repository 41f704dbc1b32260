using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The node of a hierarchical report grid that the user indicated: its focused column, the
    /// columns of both levels and the hints.
    /// </summary>
    internal class SAPALVHierarchicalTableNodeInfo : ISAPALVHierarchicalTableNodeInfo
    {
        public SAPALVHierarchicalTableNodeInfo(string focusedColumn, string[] columns0, string[] columns1, string[] hintColumns, string[] hintValues)
        {
            FocusedColumn = focusedColumn;
            Columns0 = columns0;
            Columns1 = columns1;
            HintColumns = hintColumns;
            HintValues = hintValues;
        }

        public string FocusedColumn { get; }

        public string[] Columns0 { get; }

        public string[] Columns1 { get; }

        public string[] HintColumns { get; }

        public string[] HintValues { get; }

        public void Deconstruct(out string focusedColumn, out string[] columns0, out string[] columns1, out string[] hintColumns, out string[] hintValues)
        {
            focusedColumn = FocusedColumn;
            columns0 = Columns0;
            columns1 = Columns1;
            hintColumns = HintColumns;
            hintValues = HintValues;
        }
    }
}
