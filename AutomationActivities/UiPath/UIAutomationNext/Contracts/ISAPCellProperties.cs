/*
 * Locates an SAP table cell by column name and row number, and lists every column name.
 */
namespace UiPath.UIAutomationNext.Contracts
{
    internal interface ISAPCellProperties
    {
        string ColumnName { get; }
        uint RowNumber { get; }
        string[] AllColumnNames { get; }
    }
}
