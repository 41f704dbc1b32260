/*
 * Holds a table element's column, label and row data.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Services;

internal class DOMTableData
{
    public WebElementData Table { get; set; }

    public List<WebElementData> Columns { get; set; }

    public List<string> ColumnLabels { get; set; }

    public List<List<WebElementData>> Rows { get; set; }

    public int RowsCount => Rows?.Count ?? 0;

    /// <summary>
    /// The column count falls back in order: columns, then labels, then the widest row, else 0.
    /// </summary>
    public int ColumnsCount => Columns?.Count ?? ColumnLabels?.Count ?? Rows?.Max(r => r.Count) ?? 0;
}
