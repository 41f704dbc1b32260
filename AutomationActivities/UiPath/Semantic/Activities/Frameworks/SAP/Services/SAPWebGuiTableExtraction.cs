using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Services;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using global::UiPath.Semantic.Activities.Extensions;
using global::UiPath.Semantic.Activities.Frameworks.SAP.Models;
using global::UiPath.Semantic.Activities.Services;
using global::UiPath.UIAutomationNext.Contracts;
using global::UiPath.UIAutomationNext.Enums;

/// <summary>
/// Builds a data table for one SAP WebGui table from its cached child elements: the column headers
/// label it, their text read from the page as the cells' is, and the WebGui cell row and column
/// attributes place each cell, the first in document order winning where several share a place.
/// </summary>
internal class SAPWebGuiTableExtraction
{
    private readonly IDriverService _driverService;

    public SAPWebGuiTableExtraction(IDriverService driverService)
    {
        _driverService = driverService;
    }

    public async Task ExtractTables(DOMCache cache, SapMatchData matchData, WebElementData table, CancellationToken token)
    {
        var children = cache.GetChildren(table).ToList();
        var columns = children.Where(e => e.ElementType == UIElementType.TableColumnHeader).ToList();
        if (!columns.Any())
        {
            return;
        }

        var nodes = children.Where(e => e.Node != null).ToList();
        var cellColumns = await _driverService.GetAttributeAsync<string>(nodes.Select(e => e.Node), UiNodeAttribute.SAPWebCellColumn);
        token.ThrowIfCancellationRequested();
        var cellRows = await _driverService.GetAttributeAsync<string>(nodes.Select(e => e.Node), UiNodeAttribute.SAPWebCellRow);
        token.ThrowIfCancellationRequested();

        var cells = nodes.OrderBy(e => e.ElementExtractionId)
            .Select(e => new SAPTableCell
            {
                Cell = e,
                Column = cellColumns != null && cellColumns.TryGetValue(e.Node, out var column) && int.TryParse(column, out var c) ? c : -1,
                Row = cellRows != null && cellRows.TryGetValue(e.Node, out var row) && int.TryParse(row, out var r) ? r : -1,
            })
            .Where(c => c.Column >= 0 && c.Row >= 0)
            .GroupBy(c => (c.Column, c.Row))
            .Select(g => g.First())
            .ToList();

        var htmlTable = new DOMTableData
        {
            Table = table,
            Rows = cells.GroupBy(c => c.Row).OrderBy(g => g.Key)
                .Select(g => g.OrderBy(c => c.Column).Select(c => c.Cell).ToList()).ToList(),
            Columns = columns,
        };

        table.ExtractedTable = await DataTableGenerator.GenerateTableAsync(_driverService, htmlTable,
            new GenerateTableSettings { ValueProvider = HTMLTableExtractor.DefaultValueProvider });
        children.ForEach(e => e.Ignore());
    }
}
