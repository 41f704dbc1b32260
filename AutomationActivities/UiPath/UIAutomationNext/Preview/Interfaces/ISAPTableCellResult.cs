using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Preview.Interfaces
{
    /// <summary>
    /// The cell of an SAP table that was found, and the index of its row.
    /// </summary>
    internal interface ISAPTableCellResult
    {
        IUiNodeX Cell { get; }

        uint RowIndex { get; }
    }
}
