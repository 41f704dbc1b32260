/*
 * Builds a structured table for an SAP Fiori table element from its cached DOM children. Cells are
 * found by asking the driver, in two batched calls, for each child's UI5 column and row
 * attributes, and children without integer values for both are not treated as cells. Header
 * children, plus any pop-in columns not already counted as cells, supply the column labels. Cells
 * are grouped into rows over the span from the lowest to the highest column index seen. The result
 * becomes a data table through DataTableGenerator, with input values preferred over text, and
 * every child of the table is then marked ignored.
 */
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Services;

using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using global::UiPath.Semantic.Activities.Extensions;
using global::UiPath.Semantic.Activities.Frameworks.SAP.Models;
using global::UiPath.Semantic.Activities.Services;
using global::UiPath.UIAutomationNext.Contracts;
using global::UiPath.UIAutomationNext.Enums;
using global::UiPath.UIAutomationNext.Extensions;
using global::UiPath.UIAutomationNext.Models;

internal class SAPFioriTableExtraction
{
    protected readonly IDriverService _driverService;
    public SAPFioriTableExtraction(IDriverService driverService)
    {
        _driverService = driverService;
    }

    public async Task ExtractTables(DOMCache cache, SAPFioriSharedTableConfig tableConfig,
        WebElementData table, CancellationToken token)
    {
        var allTableChildElements = cache.GetChildren(table).ToList();
        // Only children that have a driver node can be asked for UI5 attributes; header detection
        // below still uses every child.
        var elementsWithDriverNode = allTableChildElements.Where(ce => ce.Node != null).ToList();

        var columns = allTableChildElements.Where(e => e.ElementType == UIElementType.TableColumnHeader).ToList();
        // With no header children the table is left untouched: ExtractedTable and FrameworkInfo
        // stay unset and no child is ignored.
        if (!columns.Any())
        {
            return;
        }

        var tableCells = await GetTableCells(elementsWithDriverNode, token);
        var popin = allTableChildElements.FirstOrDefault(e => IsTablePopin(e, tableConfig));
        if (popin != null)
        {
            // Pop-in columns that already came back as UI5 cells are excluded, so the same element
            // is never both a cell and a header.
            var popinColumns = cache.GetChildren(popin, e => IsTablePopinColumn(e, tableConfig))
                .Where(c => tableCells.All(tc => !ReferenceEquals(tc.Cell, c))).ToList();
            popinColumns.ForEach(e => e.ElementType = UIElementType.TableColumnHeader);
            columns.AddRange(popinColumns);
        }

        // Each column and row position keeps only its cell with the lowest ElementExtractionId, so
        // nested children that report the same coordinates give one cell.
        var tableRows = tableCells.GroupBy(g => $"{g.Column},${g.Row}").SelectMany(g => g.ToList().OrderBy(v => v.Cell.ElementExtractionId).Take(1)).ToList();

        // With cells at columns 2 through 5, minColumn is 2 and maxColumn is 5; with no cells they
        // fall back to 0 and the header count.
        var minColumn = tableRows.Any() ? tableRows.Min(c => c.Column) : 0;
        var maxColumn = tableRows.Any() ? tableRows.Max(c => c.Column) : columns.Count;

        // The label count is the column span capped by the number of headers: a span of 2..5 gives
        // 4 labels even when there are 6 headers. With no cells the span is count+1, so the cap
        // keeps the index in range.
        var htmlTable = new DOMTableData
        {
            Table = table,
            Rows = tableRows?.GroupBy(c => c.Row)
                .Select(group => ExtractCellsForRow(group, minColumn, maxColumn)).ToList(),
            ColumnLabels = ExtractColumnNames(columns, Math.Min(maxColumn + 1 - minColumn, columns.Count))
        };

        table.ExtractedTable = await DataTableGenerator.GenerateTableAsync(_driverService, htmlTable,
            new GenerateTableSettings { ValueProvider = element => ValueExtractor(cache, element) });
        table.FrameworkInfo = new SAPTableFrameworkInfo { TableData = htmlTable };
        allTableChildElements.ForEach(e => { e.Ignore(); });
    }

    private async Task<List<SAPTableCell>> GetTableCells(IList<WebElementData> elementsWithDriverNode,
        CancellationToken token)
    {
        var ui5CellColumns =
            await _driverService.GetAttributeAsync<string>(elementsWithDriverNode.Select(ce => ce.Node),
                UiNodeAttribute.Ui5CellColumn);
        // Cancellation is checked only between the two driver calls, not during them.
        token.ThrowIfCancellationRequested();
        var ui5CellRows = await _driverService.GetAttributeAsync<string>(elementsWithDriverNode.Select(ce => ce.Node),
            UiNodeAttribute.Ui5CellRow);
        token.ThrowIfCancellationRequested();
        var tableCells = new List<SAPTableCell>();

        // Iterating in extraction order gives the cell list its stable order for the grouping in
        // ExtractTables.
        foreach (var element in elementsWithDriverNode.OrderBy(c => c.ElementExtractionId))
        {
            if (ui5CellColumns?.TryGetValue(element.Node, out var colNumber) != true)
            {
                continue;
            }

            if (string.IsNullOrWhiteSpace(colNumber) || !int.TryParse(colNumber, out var column))
            {
                continue;
            }

            if (ui5CellRows?.TryGetValue(element.Node, out var rowNumber) != true)
            {
                continue;
            }

            if (string.IsNullOrWhiteSpace(rowNumber) || !int.TryParse(rowNumber, out var row))
            {
                continue;
            }

            tableCells.Add(new SAPTableCell { Cell = element, Column = column, Row = row });
        }

        return tableCells;
    }

    /// <summary>
    /// Returns a row's cells in column order from minCell to maxCell inclusive. A column with no
    /// cell is skipped rather than padded, so cells at columns 1 and 3 in a 1..3 span give a
    /// two-item list.
    /// </summary>
    private static List<WebElementData> ExtractCellsForRow(IEnumerable<SAPTableCell> group, int minCell, int maxCell)
    {
        var rw = group.ToList();
        var cells = new List<WebElementData>();

        for (var currentCellIdx = minCell; currentCellIdx <= maxCell; currentCellIdx++)
        {
            var current = rw.FirstOrDefault(c => c.Column == currentCellIdx);
            if (current != null)
            {
                cells.Add(current.Cell);
            }
        }

        return cells;
    }

    /// <summary>
    /// Reads the first count headers, so count must not exceed columns.Count. A non-blank SAP
    /// framework InnerText wins over the DOM InnerText. A null entry repeats the previous header's
    /// name, or adds null when that name was blank or there was none.
    /// </summary>
    static List<string> ExtractColumnNames(List<WebElementData> columns, int count)
    {
        var columnNames = new List<string>();
        string value = null;
        for (var i = 0; i < count; i++)
        {
            var column = columns[i];
            if (column != null)
            {
                value = column.InnerText;
                if (column.FrameworkInfo is SAPFrameworkInfo r && !string.IsNullOrWhiteSpace(r.InnerText))
                {
                    value = r.InnerText;
                }

                columnNames.Add(value);
            }
            else
            {
                if (string.IsNullOrWhiteSpace(value))
                    columnNames.Add(null);
                else
                {
                    columnNames.Add(value);
                }
            }
        }

        return columnNames;
    }

    /// <summary>
    /// Uses the first non-blank InputValue among the cell's input-type children, so an editable
    /// cell yields what was typed. Otherwise it falls back to the standard HTML table value.
    /// </summary>
    private static object ValueExtractor(DOMCache cache, WebElementData element)
    {
        if (element == null)
        {
            return null;
        }

        var value = cache.GetChildren(element, child => child.ElementType.IsInputElement())
            .Aggregate<WebElementData, string>(null, (value, child) => string.IsNullOrWhiteSpace(value) ? child?.InputValue : value);
        if (!string.IsNullOrWhiteSpace(value))
        {
            return value;
        }

        return HTMLTableExtractor.DefaultValueProvider(element);
    }

    /// <summary>
    /// Pop-in detection compares the framework's raw element type with the configured value;
    /// elements without SAP framework info never match.
    /// </summary>
    private bool IsTablePopin(WebElementData e, SAPFioriSharedTableConfig sapFioriTableConfig)
    {
        var r = e.FrameworkInfo as SAPFrameworkInfo;
        return r != null && r.RawElementType == sapFioriTableConfig.PopinValue;
    }

    private bool IsTablePopinColumn(WebElementData e, SAPFioriSharedTableConfig sapFioriTableConfig)
    {
        var r = e.FrameworkInfo as SAPFrameworkInfo;
        return r != null && r.RawElementType == sapFioriTableConfig.PopinColumnValue;
    }
}
