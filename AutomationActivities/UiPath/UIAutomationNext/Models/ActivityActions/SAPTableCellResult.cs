using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Preview.Interfaces;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// The cell of an SAP table that was found, and the index of its row.
    /// </summary>
    internal class SAPTableCellResult : ISAPTableCellResult
    {
        public IUiNodeX Cell { get; set; }

        public uint RowIndex { get; set; }
    }
}
