/*
 * Builds a DataTable from table data read from a web page. GenerateTableAsync can first fetch cell
 * text from the driver in one batched call and store it on each element. It then takes column
 * names from header elements, labels or a bare count, makes them unique and, if a value provider
 * is set, fills one row per source row. GenerateTableSettings holds the options.
 */
using System.Data;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

internal static class DataTableGenerator
{
    private const string DefaultColumnName = "Column";

    public static async Task<DataTable?> GenerateTableAsync(
        IDriverService driverService,
        DOMTableData tableData,
        GenerateTableSettings? settings = null)
    {
        // Returns null only when there are neither header elements nor labels, even if
        // ColumnsCount is set.
        if (tableData is null || tableData.Columns is null && tableData.ColumnLabels is null)
        {
            return null;
        }

        settings ??= GenerateTableSettings.Default;

        if (settings.EnablePopulateInnerText)
        {
            // This must run before GetColumnNames, because column names and DefaultValueProvider
            // read the InnerText written here.
            await PopulateInnerText(driverService, tableData, settings.ValueProvider is not null, settings.TrimWhiteSpaces, settings.TextAttribute);
        }

        var dataTable = new DataTable();
        GetColumnNames(tableData, settings.ValueProvider)
            .DeduplicateColumnNames()
            .ForEach(column => dataTable.Columns.Add(column));

        // Without a value provider, only the columns are built, and no empty-row or empty-column
        // cleanup is done.
        if (settings.ValueProvider is null || tableData.Rows is null)
        {
            return dataTable;
        }

        foreach (var row in tableData.Rows)
        {
            var dataRow = dataTable.NewRow();
            // Cells are placed by position, so each row should have no more cells than there are
            // columns.
            row.ForEachWithIndex((value, idx) => dataRow[idx] = settings.ValueProvider(value));

            dataTable.Rows.Add(dataRow);
        }

        return dataTable.RemoveEmptyRows().RemoveEmptyColumns(true);
    }

    public static object? DefaultValueProvider(WebElementData? element)
    {
        if (element is null)
        {
            return null;
        }

        // Checkboxes and radio buttons give their bool selection state; every other element gives
        // its text.
        return element.ElementType switch
        {
            UIElementType.CheckBox or UIElementType.RadioButton => element.IsSelected,
            _ => element.InnerText,
        };
    }

    private static IEnumerable<string> DeduplicateColumnNames(this IEnumerable<string?> columnNames)
    {
        // Seeding "Column" at 0 makes even the first blank header come out as "Column (1)".
        var usedNames = new Dictionary<string, int> { [DefaultColumnName] = 0, };
        var uniqueNames = new List<string>();
        foreach (var elem in columnNames)
        {
            var name = string.IsNullOrWhiteSpace(elem) ? DefaultColumnName : elem;
            if (usedNames.ContainsKey(name))
            {
                // Example: "A", "A", "" gives "A", "A (1)", "Column (1)".
                name = $"{name} ({++usedNames[name]})";
            }

            // Generated names are also registered, so a later literal "A (1)" becomes "A (1) (1)".
            usedNames[name] = 0;
            uniqueNames.Add(name);
        }

        return uniqueNames;
    }

    private static async Task PopulateInnerText(IDriverService driverService, DOMTableData tableData, bool extractWithRows, bool trimWs, UiNodeAttribute? textAttribute)
    {
        var columnData = tableData.Columns?.AsEnumerable() ?? Enumerable.Empty<WebElementData>();
        IEnumerable<WebElementData> elementsToExtractTextFrom = columnData;
        if (extractWithRows)
        {
            // Body cells are fetched only when a value provider will later read them.
            elementsToExtractTextFrom = elementsToExtractTextFrom.Concat(tableData.Rows?.SelectMany(r => r) ?? Enumerable.Empty<WebElementData>());
        }

        // Elements without a node are left out of the request and keep their current InnerText.
        var validElements = elementsToExtractTextFrom.Where(e => e?.Node is not null).ToList();
        var innerText = await driverService.GetAttributeAsync<string>(validElements.Select(e => e.Node), textAttribute);
        validElements.ForEach(element =>
        {
            element.InnerText = trimWs
                ? innerText[element.Node].Trim()
                : innerText[element.Node];
        });
    }

    private static IEnumerable<string?> GetColumnNames(DOMTableData tableData, Func<WebElementData, object?>? valueProvider)
    {
        var columns = tableData.Columns
            ?.Select(
                c => valueProvider is null
                    ? c?.InnerText
                    : valueProvider(c)?.ToString())
            .ToList();

        if (columns is not null && columns.Any())
        {
            return columns;
        }

        var columnLabels = tableData.ColumnLabels;
        // With no usable headers, labels are used; otherwise ColumnsCount null names become
        // "Column (1)", "Column (2)" and so on.
        return columnLabels ?? Enumerable.Repeat<string?>(null, tableData.ColumnsCount);
    }
}

internal record GenerateTableSettings()
{
    public static GenerateTableSettings Default => new();

    public Func<WebElementData, object?>? ValueProvider { get; init; }
    public bool EnablePopulateInnerText { get; init; } = true;
    public bool TrimWhiteSpaces { get; init; }
    public UiNodeAttribute? TextAttribute { get; init; } = UiNodeAttribute.InnerText;
}
