/*
 * Turns a DataTable into the row-of-cells value lists that the Google Sheets writers send to the
 * API. Subclasses implement WriteDataAsync and share the injected API service.
 */
using System.Data;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Operations;

/// <summary>
/// Responsible for updating the Google Sheet with the read values.
/// </summary>
internal abstract class BaseGoogleDataWriter
{
    protected BaseGoogleDataWriter(IGoogleSheetsApiService service)
    {
        Service = service;
    }

    protected IGoogleSheetsApiService Service { get; }

    public abstract Task WriteDataAsync(DataTable table, ExtractedTableInfo extractedTableInfo, CancellationToken token);

    /// <summary>
    /// Gets the list of values from a <see cref="DataTable"/>.
    /// </summary>
    protected static IList<IList<object?>> GetValuesFromDataTable(DataTable table, bool includeHeaders)
    {
        List<IList<object?>> rowsToPaste = [];
        if (includeHeaders)
        {
            rowsToPaste.Add(
                table.Columns.OfType<DataColumn>()
                    .Select(column => (object?)column.ColumnName)
                    .ToList());
        }

        // Each row becomes one list of strings. DBNull cells become null rather than text, so, for
        // example, a row (1, DBNull) yields ["1", null].
        table.Rows.OfType<DataRow>().ForEach(row => rowsToPaste.Add(row.ItemArray.Select(item => item == DBNull.Value ? null : (object?)item?.ToString()).ToList()));
        return rowsToPaste;
    }
}
