namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// A column of the extraction preview and the number of its rows that hold a value.
/// </summary>
internal class DataPreviewColumn
{
    public DataPreviewColumn(string columnName, int rowsWithValue)
    {
        ColumnName = columnName;
        RowsWithValue = rowsWithValue;
    }

    public string ColumnName { get; }

    public int RowsWithValue { get; }
}
