using System.Data;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Models;

class ExtractedTableInfo 
{
    // Represents the (single cell?) range selected by the user. It can be entirely out of the table/data.
    public CellRange SelectedRange { get; set; }

    public DetectedTableInfo TableRange { get; set; }

    public DetectedTableInfo DataRange { get; set; }
    public DataTable DataTable { get; set; }
    public bool IsVerticalTable { get; set; }
    public bool RowAboveSelectionDetected { get; set; } // was the first row in the selection a header row
    public bool IsolatedSelection { get; set; } // is the current selection isolated from the established table

    /// <summary>
    /// Shallow copy: the CellRange, DetectedTableInfo and DataTable objects are shared, so changing
    /// their settable members affects both copies.
    /// </summary>
    public ExtractedTableInfo Clone() => (ExtractedTableInfo)MemberwiseClone();
}
