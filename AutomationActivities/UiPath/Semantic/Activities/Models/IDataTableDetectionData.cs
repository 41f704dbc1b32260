/*
 * Detection data backed by a System.Data DataTable, with cell type info keyed by string.
 */
using System.Data;

namespace UiPath.Semantic.Activities.Models;

internal interface IDataTableDetectionData : IDetectionData
{
    DataTable DataTable { get; }
    Dictionary<string, DataTableCellTypeInfo> CellTypes { get; set; }
}
