using System.Collections.Generic;
using System.Data;
using System.Linq;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// Preview that counts, for each column, the rows holding a value, so the view can mark the
/// columns that found fewer values than rows were extracted.
/// </summary>
internal class DataPreviewViewModel : BaseDataPreviewViewModel
{
    public DataPreviewViewModel(IDataExtractionService dataExtractionService) : base(dataExtractionService)
    {
    }

    public List<DataPreviewColumn> Columns { get; private set; } = new List<DataPreviewColumn>();

    /// <summary>The number of rows extracted.</summary>
    public int MaxRows { get; private set; }

    public override void UpdateColumnStatistics()
    {
        var rows = Data.Rows.Cast<DataRow>().ToList();
        Columns = Data.Columns.Cast<System.Data.DataColumn>()
            .Select(column => new DataPreviewColumn(column.ColumnName,
                rows.Count(row => !string.IsNullOrWhiteSpace(row[column]?.ToString()))))
            .ToList();
        MaxRows = rows.Count;
        OnPropertyChanged(nameof(Columns));
        OnPropertyChanged(nameof(MaxRows));
    }
}
