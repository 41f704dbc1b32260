using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// Reads a table that computer vision found: the column and row lines split its area into cells,
/// and each cell holds the words whose centre lies in it, left to right and top to bottom.
/// </summary>
internal class CVTableExtractionService : ICVTableExtractionService
{
    public DataTable ExtractTable(CVExtractTableRequest request)
    {
        var table = request.Table;
        var dataTable = new DataTable();
        var columnCount = table.Columns.Count - 1;
        var rowCount = table.Rows.Count - 1;
        if (columnCount < 1 || rowCount < 1)
            return dataTable;

        var cells = new string[rowCount, columnCount];
        foreach (var word in table.Words.OrderBy(w => w.Region.Top).ThenBy(w => w.Region.Left))
        {
            var center = new Point(word.Region.Left + word.Region.Width / 2, word.Region.Top + word.Region.Height / 2);
            var column = IndexOf(table.Columns, center.X);
            var row = IndexOf(table.Rows, center.Y);
            if (column < 0 || row < 0)
                continue;
            cells[row, column] = cells[row, column] == null ? word.Text : cells[row, column] + " " + word.Text;
        }

        var firstRow = 0;
        for (var column = 0; column < columnCount; column++)
        {
            var header = request.AddHeaders ? cells[0, column] : null;
            dataTable.Columns.Add(UniqueColumnName(dataTable, string.IsNullOrWhiteSpace(header) ? $"Column-{column}" : header));
        }
        if (request.AddHeaders)
            firstRow = 1;

        for (var row = firstRow; row < rowCount; row++)
        {
            var values = Enumerable.Range(0, columnCount).Select(column => (object)(cells[row, column] ?? string.Empty)).ToArray();
            if (request.IgnoreEmptyRows && values.All(v => ((string)v).Length == 0))
                continue;
            dataTable.Rows.Add(values);
        }

        return dataTable;
    }

    /// <summary>
    /// The cell between two consecutive lines that holds the position; -1 outside the table.
    /// </summary>
    private static int IndexOf(IReadOnlyList<int> lines, int position)
    {
        for (var i = 0; i < lines.Count - 1; i++)
        {
            if (position >= lines[i] && position < lines[i + 1])
                return i;
        }
        return -1;
    }

    private static string UniqueColumnName(DataTable dataTable, string name)
    {
        var unique = name;
        for (var i = 1; dataTable.Columns.Contains(unique); i++)
            unique = $"{name}_{i}";
        return unique;
    }
}
