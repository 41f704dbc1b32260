/*
 * Declares Excel operations with an IsEnabled flag: writing a SchemaMatching together with
 * DataTables, reading a node's range address, building schemas from a selection with an Operation
 * or from a file path, and getting the selection's Rectangle on screen.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using System.Data;
using System.Drawing;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExcelService
{
    bool IsEnabled { get; }

    Task WriteSchemaAsync(
        SchemaMatching matching,
        DataTable[] dataTable,
        CancellationToken token);

    SheetRangeAddress GetRangeAddress(IUiNodeX node);

    Task<Schema> GetSchemaBySelectionAsync(
        IUiNodeX node, 
        SheetRangeAddress rangeAddress,
        Operation operation,
        CancellationToken token);

    Task<Schema> GetSchemaByFilePathAsync(
        string filePath, 
        SheetRangeAddress range,
        CancellationToken token);

    Task<Rectangle> GetSelectionAreaOnScreen(IUiNodeX node, CancellationToken token);
}
