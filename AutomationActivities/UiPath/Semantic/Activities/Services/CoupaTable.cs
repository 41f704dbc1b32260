/*
 * Builds a table model from web elements in a DOM cache and turns it into header and row strings
 * or a DataTable. Callers chain fluent setters that locate the table, header, header cells, row
 * container, rows and cells, either passed in directly or found through filtered cache queries,
 * with refine steps narrowing each element. Most setters write only while their target is still
 * null, so the first value wins, and header cells exclude header strings, while the three row
 * representations exclude one another. After setup, FinalizeAsync fetches one attribute for every
 * collected node and copies it into InnerText, and label-based rows are pivoted into header and
 * row strings. ToDataTable then places several tables side by side in one DataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// The cache and driver service are optional, but every cache-driven setter skips its work without
/// a cache, and fetching text needs the driver service.
/// </summary>
internal class CoupaTable(WebElementData tableElement, DOMCache cache = null, IDriverService driverService = null)
{
    public DOMCache DomCache { get; private set; } = cache;

    public IDriverService DriverService { get; private set; } = driverService;

    /// <summary>
    /// Keeps the element passed to the constructor, because RefineTableElement replaces
    /// TableElement.
    /// </summary>
    public WebElementData InitialTableElement { get; private set; } = tableElement;

    public WebElementData TableElement { get; private set; } = tableElement;

    public WebElementData HeaderElement { get; private set; }

    public WebElementData[] HeaderCells { get; private set; }

    public string[] HeaderStrings { get; private set; }

    public WebElementData RowContainerElement { get; private set; }

    public WebElementData[] RowElements { get; private set; }

    public WebElementData[][] RowsCells { get; private set; }

    public string[][] RowsStrings { get; private set; }

    public (WebElementData, WebElementData)[][] RowsCellsAndLabels { get; private set; }

    #region Threshold Heuristics

    public CoupaTable RefineTableElement(bool recurseTable, Func<WebElementData, bool> tableFilter)
    {
        if (DomCache != null && TableElement != null)
        {
            // Replaces the table with its first matching child, or with null when nothing matches;
            // later cache setters then do nothing because they check TableElement.
            TableElement = CacheGetChildren(TableElement, tableFilter, recurseTable).FirstOrDefault();
        }
        return this;
    }

    #endregion

    #region Header Fields

    /// <summary>
    /// Writes only when no header is set yet, so a header already set, even by the cache overload,
    /// is kept.
    /// </summary>
    public CoupaTable SetHeaderElement(WebElementData header)
    {
        if (HeaderElement == null)
        {
            HeaderElement = header;
        }
        return this;
    }

    public CoupaTable SetHeaderElement(bool recurseTable, Func<WebElementData, bool> headerFilter)
    {
        if (DomCache != null && TableElement != null && HeaderElement == null)
        {
            HeaderElement = CacheGetChildren(TableElement, headerFilter, recurseTable).FirstOrDefault();
        }
        return this;
    }

    public CoupaTable SetHeaderCells(WebElementData[] cells)
    {
        // Header cells and header strings exclude each other: once either is set, neither can be
        // set again through these setters.
        if (HeaderCells == null && HeaderStrings == null)
        {
            HeaderCells = cells;
        }
        return this;
    }

    public CoupaTable SetHeaderCells(IEnumerable<WebElementData> cells)
    {
        if (HeaderCells == null && HeaderStrings == null)
        {
            HeaderCells = cells.ToArray();
        }
        return this;
    }

    public CoupaTable SetHeaderCells(bool recurseHeaderElement, Func<WebElementData, bool> cellFilter)
    {
        if (DomCache != null && HeaderElement != null && HeaderCells == null && HeaderStrings == null)
        {
            HeaderCells = CacheGetChildren(HeaderElement, cellFilter, recurseHeaderElement).ToArray();
        }
        return this;
    }

    /// <summary>
    /// With setOnlyForExistingCells, the names are cut to ColumnNumber(), which here falls back to
    /// the widest row because no header exists yet. For example, five names and rows of at most
    /// three cells keep the first three names. If no rows exist, the count is zero and the header
    /// stays null.
    /// </summary>
    public CoupaTable SetHeaderStrings(string[] strings, bool setOnlyForExistingCells = true)
    {
        if (HeaderCells == null && HeaderStrings == null)
        {
            if (setOnlyForExistingCells)
            {
                HeaderStrings = strings.Take(ColumnNumber()).ToArray();
                if (HeaderStrings.Length == 0)
                {
                    HeaderStrings = null;
                }
            }
            else
            {
                HeaderStrings = strings;
            }
        }
        return this;
    }

    public CoupaTable SetHeaderStrings(IEnumerable<string> strings)
    {
        if (HeaderCells == null && HeaderStrings == null)
        {
            HeaderStrings = strings.ToArray();
        }
        return this;
    }

    /// <summary>
    /// Generates numbered names from the widest row. For example, columnName "Field" with three
    /// cells gives Field1, Field2 and Field3.
    /// </summary>
    public CoupaTable SetHeaderStringsBasedOn(string columnName) // for Ambiguous table initialization
    {
        if (HeaderCells == null && HeaderStrings == null)
        {
            HeaderStrings = new string[ColumnNumber()];
            for (int i = 0; i < HeaderStrings.Length; i++)
            {
                HeaderStrings[i] = $"{columnName}{i + 1}";
            }
        }
        return this;
    }

    /// <summary>
    /// Unlike the Set methods, this runs even when a header exists and may leave HeaderElement null
    /// when no child matches.
    /// </summary>
    public CoupaTable RefineHeaderElement(bool recurseHeaderElement, Func<WebElementData, bool> headerFilter)
    {
        if (DomCache != null && HeaderElement != null)
        {
            HeaderElement = CacheGetChildren(HeaderElement, headerFilter, recurseHeaderElement).FirstOrDefault();
        }
        return this;
    }

    #endregion

    #region Row Fields

    public CoupaTable SetRowContainerElement(WebElementData rowContainer)
    {
        if (RowContainerElement == null)
        {
            RowContainerElement = rowContainer;
        }
        return this;
    }

    /// <summary>
    /// Searches under TableElement, so a refined table narrows this search.
    /// </summary>
    public CoupaTable SetRowContainerElement(bool recurseTable, Func<WebElementData, bool> rowContainerFilter)
    {
        if (DomCache != null && TableElement != null && RowContainerElement == null)
        {
            RowContainerElement = CacheGetChildren(TableElement, rowContainerFilter, recurseTable).FirstOrDefault();
        }
        return this;
    }

    public CoupaTable SetRowElements(WebElementData[] rows)
    {
        if (RowElements == null)
        {
            RowElements = rows;
        }
        return this;
    }

    public CoupaTable SetRowElements(IEnumerable<WebElementData> rows)
    {
        if (RowElements == null)
        {
            RowElements = rows.ToArray();
        }
        return this;
    }

    /// <summary>
    /// Rows are found under the row container when one is set, otherwise directly under the table.
    /// </summary>
    public CoupaTable SetRowElements(bool recurseTable, Func<WebElementData, bool> rowFilter)
    {
        if (DomCache != null)
        {
            if ((RowContainerElement != null || TableElement != null) && RowElements == null)
            {
                RowElements = CacheGetChildren(RowContainerElement ?? TableElement, rowFilter, recurseTable).ToArray();
            }
        }
        return this;
    }

    public CoupaTable RefineRowElements(bool recurseRow, Func<WebElementData, bool> rowFilter)
    {
        if (DomCache != null && RowElements != null)
        {
            // Each row becomes its first matching descendant or null, keeping the array length, so
            // row indexes still line up; the cell setters turn null rows into empty arrays.
            RowElements = RowElements.Select(r => CacheGetChildren(r, rowFilter, recurseRow).FirstOrDefault()).ToArray();
        }
        return this;
    }

    public CoupaTable SetRowsCells(WebElementData[][] cells)
    {
        if (RowsCells == null && RowsStrings == null && RowsCellsAndLabels == null)
        {
            RowsCells = cells;
        }
        return this;
    }

    public CoupaTable SetRowsCells(IEnumerable<IEnumerable<WebElementData>> cells)
    {
        if (RowsCells == null && RowsStrings == null && RowsCellsAndLabels == null)
        {
            RowsCells = cells.Select(inner => inner.ToArray()).ToArray();
        }
        return this;
    }

    /// <summary>
    /// Cells, row strings and cell-label pairs exclude each other, so only one row representation
    /// exists at a time.
    /// </summary>
    public CoupaTable SetRowsCells(bool recurseRowElement, Func<WebElementData, bool> cellFilter)
    {
        if (DomCache != null && RowElements != null && RowsCells == null && RowsStrings == null && RowsCellsAndLabels == null)
        {
            RowsCells = new WebElementData[RowElements.Length][];
            for (int i = 0; i < RowsCells.Length; i++)
            {
                RowsCells[i] = RowElements[i] != null ? CacheGetChildren(RowElements[i], cellFilter, recurseRowElement).ToArray() : [];
            }
        }
        return this;
    }

    public CoupaTable SetRowsStrings(string[][] strings)
    {
        if (RowsCells == null && RowsStrings == null && RowsCellsAndLabels == null)
        {
            RowsStrings = strings;
        }
        return this;
    }

    public CoupaTable SetRowsStrings(IEnumerable<IEnumerable<string>> strings)
    {
        if (RowsCells == null && RowsStrings == null && RowsCellsAndLabels == null)
        {
            RowsStrings = strings.Select(inner => inner.ToArray()).ToArray();
        }
        return this;
    }

    /// <summary>
    /// getCellAndLabel turns each matching element into a pair of a cell and its label; the labels
    /// later become column names in FinalizeRowsCellsAndLabels.
    /// </summary>
    public CoupaTable SetRowsCellsAndLabels(bool recurseRowElement, Func<WebElementData, bool> filter, Func<WebElementData, (WebElementData, WebElementData)> getCellAndLabel)
    {
        if (DomCache != null && RowElements != null && RowsCells == null && RowsStrings == null && RowsCellsAndLabels == null)
        {
            RowsCellsAndLabels = new (WebElementData, WebElementData)[RowElements.Length][];
            for (int i = 0; i < RowElements.Length; i++)
            {
                RowsCellsAndLabels[i] = RowElements[i] != null ?
                    CacheGetChildren(RowElements[i], filter, recurseRowElement).Select(getCellAndLabel).ToArray() :
                    [];
            }
        }
        return this;
    }

    public CoupaTable RefineCellsAndKeepLabels(bool recurseCell, Func<WebElementData, bool> cellFilter)
    {
        if (DomCache != null && RowsCellsAndLabels != null)
        {
            // Only the cell half of each pair is narrowed, to its first matching descendant or
            // null, while the label is kept as is.
            RowsCellsAndLabels = RowsCellsAndLabels.Select(r => r.Select(pair =>
            (CacheGetChildren(pair.Item1, cellFilter, recurseCell).FirstOrDefault(), pair.Item2))
            .ToArray()).ToArray();
        }
        return this;
    }

    #endregion

    #region Final Retrieval

    /// <summary>
    /// A null attribute skips the fetch; the static FinalizeAsync relies on this after it has
    /// already fetched text for all tables at once.
    /// </summary>
    private async Task PopulateInnerText(UiNodeAttribute attribute)
    {
        if (attribute == null)
        {
            return;
        }

        var elements = GetElementsForInnerText();
        var innerText = await DriverService.GetAttributeAsync<string>(elements.Select(e => e.Node), attribute);

        // Each element's text is looked up by its node in the returned result and trimmed before
        // it is stored.
        elements.ForEach(el => el.InnerText = innerText[el.Node].Trim());
    }

    /// <summary>
    /// Collects header cells, plain row cells and both cells and labels, because labels need text
    /// to serve as column keys. Null entries, elements without a node and text nodes are left out
    /// of the fetch and keep their current InnerText.
    /// </summary>
    private IEnumerable<WebElementData> GetElementsForInnerText()
    {
        IEnumerable<WebElementData> elements = [];

        if (HeaderCells != null)
        {
            elements = [.. elements, .. HeaderCells];
        }
        if (RowsCells != null)
        {
            elements = [.. elements, .. RowsCells.SelectMany(r => r)];
        }
        if (RowsCellsAndLabels != null)
        {
            elements = [.. elements, .. RowsCellsAndLabels.SelectMany(r => r.Select(el => el.Item1))];
            elements = [.. elements, .. RowsCellsAndLabels.SelectMany(r => r.Select(el => el.Item2))];
        }

        return elements.Where(e => e != null && e.Node != null && !e.IsTextNode);
    }

    /// <summary>
    /// Batches the attribute fetch for all tables into one driver call made through the first
    /// table's driver service, then finalizes each table with a null attribute so no table fetches
    /// again.
    /// </summary>
    public static async Task FinalizeAsync(IEnumerable<CoupaTable> tables, UiNodeAttribute attribute, Func<(WebElementData cell, WebElementData label), string> getCellText = null)
    {
        if (tables.Count() == 0)
        {
            return;
        }

        IEnumerable<WebElementData> elements = [];
        foreach (var table in tables)
        {
            elements = [.. elements, .. table.GetElementsForInnerText()];
        }

        var innerText = await tables.First().DriverService.GetAttributeAsync<string>(elements.Select(e => e.Node), attribute);

        elements.ForEach(el => el.InnerText = innerText[el.Node].Trim());

        foreach (var table in tables)
        {
            await table.FinalizeAsync(null, getCellText);
        }
    }

    public async Task FinalizeAsync(UiNodeAttribute attribute, Func<(WebElementData cell, WebElementData label), string> getCellText = null)
    {
        await PopulateInnerText(attribute);

        // Label pivoting runs only when the only data are cell-label pairs and a cell-text
        // selector is given; otherwise the table keeps its current fields.
        if (HeaderCells == null && HeaderStrings == null && RowsCells == null && RowsStrings == null && RowsCellsAndLabels != null && getCellText != null)
        {
            FinalizeRowsCellsAndLabels(getCellText);
        }
    }

    /// <summary>
    /// Assigns each distinct label text a column index in first-seen order. For example, row 0 with
    /// labels Qty and Price and row 1 with Price and Total give Qty=0, Price=1 and Total=2, so row
    /// 1 becomes [null, price text, total text].
    /// </summary>
    private void FinalizeRowsCellsAndLabels(Func<(WebElementData cell, WebElementData label), string> getCellText)
    {
        Dictionary<string, int> destinationDictionary = new();
        for (int i = 0; i < RowsCellsAndLabels.Length; i++)
        {
            for (int j = 0; j < RowsCellsAndLabels[i].Length; j++)
            {
                var label = RowsCellsAndLabels[i][j].Item2;
                if (label != null && label.InnerText != null && !destinationDictionary.TryGetValue(label.InnerText, out int _))
                {
                    int c = destinationDictionary.Count;
                    destinationDictionary.Add(label.InnerText ?? "", c);
                }
            }
        }

        HeaderStrings = destinationDictionary.OrderBy(kv => kv.Value).Select(kv => kv.Key).ToArray();

        RowsStrings = new string[RowsCellsAndLabels.Length][];
        for (int i = 0; i < RowsCellsAndLabels.Length; i++)
        {
            RowsStrings[i] = new string[HeaderStrings.Length];
            for (int j = 0; j < RowsCellsAndLabels[i].Length; j++)
            {
                // A cell whose label is null or has no text uses the empty key, so it is placed
                // only if some label's text was empty. When a row repeats a label, the later cell
                // overwrites the earlier one.
                var text = RowsCellsAndLabels[i][j].Item2?.InnerText ?? "";
                if (destinationDictionary.TryGetValue(text, out int destinationIndex))
                {
                    RowsStrings[i][destinationIndex] = getCellText((RowsCellsAndLabels[i][j]));
                }
            }
        }
    }

    #endregion

    #region Safety Checks

    /// <summary>
    /// Cell-label pairs alone do not count; a table becomes valid only once they are pivoted into
    /// header and row strings, or when cells or strings were set directly.
    /// </summary>
    public bool IsValid()
    {
        return (HeaderStrings != null || HeaderCells != null) &&
                (RowsStrings != null || RowsCells != null) &&
                ColumnNumber() != 0;
    }

    public bool IsEmpty()
    {
        // Empty when either the row count or the column count is zero.
        return LineNumber() * ColumnNumber() == 0;
    }

    /// <summary>
    /// Row strings are checked first, so after pivoting the pivoted rows define the count.
    /// </summary>
    private int LineNumber()
    {
        if (RowsStrings != null)
        {
            return RowsStrings.Length;
        }
        else if (RowsCellsAndLabels != null)
        {
            return RowsCellsAndLabels.Length;
        }
        else if (RowsCells != null)
        {
            return RowsCells.Length;
        }
        return 0;
    }

    /// <summary>
    /// The header decides the width when present; otherwise the widest row does. For example, rows
    /// of 2, 4 and 3 cells give 4.
    /// </summary>
    private int ColumnNumber()
    {
        if (HeaderStrings != null)
        {
            return HeaderStrings.Length;
        }
        else if (HeaderCells != null)
        {
            return HeaderCells.Length;
        }
        else if (RowsStrings != null && RowsStrings.Length != 0)
        {
            return RowsStrings.Max((row) => row.Length);
        }
        else if (RowsCellsAndLabels != null && RowsCellsAndLabels.Length != 0)
        {
            return RowsCellsAndLabels.Max((row) => row.Length);
        }
        else if (RowsCells != null && RowsCells.Length != 0)
        {
            return RowsCells.Max((row) => row.Length);
        }
        return 0;
    }

    #endregion

    #region Cache Queries

    private IEnumerable<WebElementData> CacheGetChildren(WebElementData root, Func<WebElementData, bool> filter, bool recurse)
    {
        if (root == null)
        {
            return Enumerable.Empty<WebElementData>();
        }
        // The recursion flag is wrapped in a predicate that gives the same answer for every
        // element. A null root yields an empty sequence, so the FirstOrDefault callers get null.
        return DomCache.GetChildren(root, filter, (e) => recurse);
    }

    #endregion

    #region helper methods

    /// <summary>
    /// "Column" is pre-seeded, so blank names and a literal "Column" are always numbered. For
    /// example, ["Name", "Name", "", "Column"] becomes Name, Name1, Column1 and Column2. Each
    /// generated name is recorded so later inputs cannot collide with it.
    /// </summary>
    private static IEnumerable<string> DeduplicateColumnNames(IEnumerable<string> columnNames)
    {
        var dict = new Dictionary<string, int> { { "Column", 0 } };
        var result = new List<string>();

        foreach (var cIn in columnNames)
        {
            var c = string.IsNullOrWhiteSpace(cIn) ? "Column" : cIn;
            if (dict.ContainsKey(c))
            {
                var baseName = c;
                do
                {
                    c = $"{baseName}{++dict[baseName]}";
                } while (dict.ContainsKey(c));
            }
            dict[c] = 0;
            result.Add(c);
        }
        return result;
    }

    /// <summary>
    /// Tables sit side by side: each valid table gets a run of columns starting at tableStart, and
    /// the row count is that of the longest table. For example, table A with 2 columns and 3 rows
    /// and table B with 3 columns and 1 row give starts 0 and 2, five columns and three rows, with
    /// B's columns left unset in rows 1 and 2.
    /// </summary>
    public static System.Data.DataTable ToDataTable(params CoupaTable[] tables)
    {
        var tableStart = new int[tables.Length];
        var tableColCount = new int[tables.Length];
        var tableRowCount = new int[tables.Length];
        int totalCols = 0, maxRows = 0;

        for (int t = 0; t < tables.Length; t++)
        {
            tableStart[t] = totalCols;
            tableColCount[t] = 0;

            // An invalid table adds no columns and rows, so the next table starts at the same
            // offset.
            if (tables[t].IsValid())
            {
                tableColCount[t] = tables[t].HeaderStrings != null ? tables[t].HeaderStrings.Length : tables[t].HeaderCells.Length;
                totalCols += tableColCount[t];
                tableRowCount[t] = tables[t].RowsStrings != null ? tables[t].RowsStrings.Length : tables[t].RowsCells.Length;
                maxRows = Math.Max(maxRows, tableRowCount[t]);
            }
        }

        var columnNames = new List<string>();

        // Column names are gathered only from tables that pass IsValid, which keeps them in step
        // with tableStart.
        foreach (var table in tables)
        {
            if (table.IsValid())
            {
                // Header cells fall back to their InnerText, which is filled in only after
                // FinalizeAsync.
                var columnHeaders = table.HeaderStrings == null ? table.HeaderCells.Select(c => c.InnerText) : table.HeaderStrings;
                foreach (string columnHeader in columnHeaders)
                {
                    columnNames.Add(columnHeader);
                }
            }
        }

        var dataTable = new System.Data.DataTable();

        DeduplicateColumnNames(columnNames).ForEach((column) => dataTable.Columns.Add(column));

        for (int r = 0; r < maxRows; r++)
        {
            var row = dataTable.NewRow();
            for (int t = 0; t < tables.Length; t++)
            {
                if (tables[t].IsValid() && r < tableRowCount[t])
                {
                    // Row cells also use InnerText, and a row with more values than header columns
                    // has the extra values dropped by the index check below.
                    var rowStrings = tables[t].RowsStrings != null ? tables[t].RowsStrings[r] : tables[t].RowsCells[r].Select(e => e.InnerText);
                    rowStrings.ForEachWithIndex((str, idx) =>
                    {
                        if (idx < tableColCount[t])
                        {
                            row[tableStart[t] + idx] = str;
                        }
                    });
                }
            }
            dataTable.Rows.Add(row);
        }
        return dataTable;
    }

    #endregion
}
