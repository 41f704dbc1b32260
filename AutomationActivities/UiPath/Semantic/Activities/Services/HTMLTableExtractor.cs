namespace UiPath.Semantic.Activities.Services;

using System;
using System.Collections.Generic;
using System.Linq;
using Extensions;
using Js;
using UIAutomationNext.Enums;

/// <summary>
/// Represents a class that finds and extracts HTML tables, based on a given settings.
/// </summary>
internal static class HTMLTableExtractor
{
	/// <summary>
	/// Extracts a table from the given table element.
	/// If the given element is not a table, the first table found inside it is used; inner tables, when enabled, are extracted and merged.
	/// </summary>
	/// <param name="cache">The underline dom elements cache, to quickly search elements.</param>
	/// <param name="tableElement">The table element as root for search.</param>
	/// <param name="settings">The settings.</param>
	/// <returns>The extracted table.</returns>
	public static DOMTableData ExtractTable(DOMCache cache, WebElementData tableElement, HTMLTableExtractorSettings settings = null)
	{
		settings ??= HTMLTableExtractorSettings.Default;

		if (tableElement == null)
		{
			return null;
		}

		// If the element is not itself a table, the first table that GetChildren returns beneath
		// it is used.
		var table = IsTable(tableElement, settings) 
			? tableElement 
			: cache.GetChildren(tableElement, e => IsTable(e, settings)).FirstOrDefault();
		
		if (table == null)
		{
			return null;
		}

		var innerTables = Array.Empty<WebElementData>();
		if (settings.EnableInnerTableExtraction)
		{
			innerTables = cache.GetChildren(table, e => IsTable(e, settings))
				.ToArray();
		}

		// With no inner tables found, or with inner extraction off, the result is a single
		// extraction.
		if (!innerTables.Any())
		{
			return ExtractTableInternal(cache, table, settings);
		}
		
		// Each inner table is extracted on its own and the results are placed side by side. The
		// merged result points back at the input element.
		var extractedTable = MergeTables(innerTables
			.Select(internalTable => ExtractTableInternal(cache, internalTable, settings))
			.ToList());
		if (extractedTable != null)
		{
			extractedTable.Table = tableElement;
		}

		return extractedTable;
	}

	public static DOMTableData MergeTables(List<DOMTableData> tables)
	{
		if (tables == null)
		{
			return null;
		}

		// One inner table without columns, such as one with no rows, makes the whole merge null.
		if (!tables.Any() || tables.Any(table => table.Columns == null))
		{
			return null;
		}

		var columns = tables.SelectMany(table => table.Columns).ToList();
		var rows = new List<List<WebElementData>>();

		// Shorter tables are padded with nulls to match the longest. Example: tables of 2 columns
		// by 4 rows and 3 columns by 2 rows give 5 columns by 4 rows, and rows 2 and 3 end in 3
		// nulls.
		var maxRows = tables.Max(t => t.RowsCount);

		for (var i = 0; i < maxRows; i++)
		{
			var row = new List<WebElementData>();
			foreach (var table in tables)
			{
				if (table.Rows?.Count > i)
				{
					row.AddRange(table.Rows[i]!);
				}
				else
				{
					// Padding by ColumnsCount keeps each table's cells in the same column
					// positions.
					row.AddRange(Enumerable.Repeat(default(WebElementData), table.ColumnsCount));
				}
			}

			rows.Add(row);
		}

		return new DOMTableData {Columns = columns, Rows = rows};
	}

	/// <summary>
	/// Gets the default value from web element, based on ElementType property.
	/// </summary>
	/// <param name="element">The web element which text should be extracted.</param>
	/// <returns>The selection state for check boxes and radio buttons, otherwise the inner text.</returns>
	public static object DefaultValueProvider(WebElementData element)
	{
		if (element == null)
		{
			return null;
		}
		
		// Check boxes and radio buttons yield a boxed bool, and every other element yields its
		// text.
		object defaultValue = element.ElementType switch
		{
			UIElementType.CheckBox or UIElementType.RadioButton => element.IsSelected,
			_ => element.InnerText
		};

		return defaultValue;
	}

	/// <summary>
	/// The internal table extraction logic.
	/// </summary>
	/// <param name="cache">Cache containing <see cref="WebElementData">web element</see> obtained during extraction.</param>
	/// <param name="tableElement">The table <see cref="WebElementData">web element</see> which extraction is triggered.</param>
	/// <param name="settings">The <see cref="HTMLTableExtractorSettings">settings</see> used for extraction.</param>
	/// <returns>The extracted <see cref="DOMTableData">table</see>.</returns>
	private static DOMTableData ExtractTableInternal(DOMCache cache, WebElementData tableElement, HTMLTableExtractorSettings settings)
	{
		var extractedTable = new DOMTableData {Table = tableElement};
		var rowFilter = settings.RowFilter ?? s_defaultRowFilter;
		var rows = cache
			.GetChildren(tableElement, e => IsTableRow(e, settings) && rowFilter(e))
			.Select(row => cache.GetChildren(row, e => IsTableCell(e, settings)).ToList())
			.ToList();

		if (rows.Count == 0)
		{
			return extractedTable;
		}

		var maximumCellInRow = rows.Max(cv => cv.Count);
		if (maximumCellInRow == 0)
		{
			return extractedTable;
		}
		
		// The header is the first row whose first cell is a header cell. Rows above it are dropped
		// by the Skip below.
		var headerIndex = rows.FindIndex(row => row.Count > 0 && IsTableCellHeader(row[0], settings));
		// The first row is used as the header only when no header cell is found.
		if (headerIndex < 0 && settings.UseFirstRowAsHeaderRow) headerIndex = 0;

		if (headerIndex >= 0)
		{
			extractedTable.Columns = rows[headerIndex];
			if (extractedTable.ColumnsCount < maximumCellInRow)
			{
				extractedTable.Columns.AddRange(Enumerable.Repeat(default(WebElementData), maximumCellInRow - extractedTable.ColumnsCount));
			}
		}
		else
		{
			// With no header, all rows become data rows because Skip(0) keeps them all.
			extractedTable.Columns = Enumerable.Repeat(default(WebElementData), maximumCellInRow).ToList();
		}

		var extractedRows = new List<List<WebElementData>>();

		foreach (var row in rows.Skip(headerIndex + 1))
		{
			if (row.Count == maximumCellInRow)
			{
				extractedRows.Add(row);
			}
			else
			{
				// Short rows are padded with nulls up to the widest row, e.g. 2 cells in a 4-wide
				// table get 2 nulls.
				extractedRows.Add(row.Concat(Enumerable.Repeat(default(WebElementData), maximumCellInRow - row.Count)).ToList());
			}
		}

		extractedTable.Rows = extractedRows;
		return extractedTable;
	}
	
	private static readonly Func<WebElementData, bool> s_defaultRowFilter = _ => true;

	/// <summary>
	/// An undefined Mode value throws here and in the other element checks.
	/// </summary>
	private static bool IsTable(WebElementData e, HTMLTableExtractorSettings settings) => settings.Mode switch
	{
		HTMLTableExtractorMode.Default => e.IsTableByTag(),
		HTMLTableExtractorMode.AccessibilityBased => e.IsTableByRole(),
		_ => throw new ArgumentOutOfRangeException(nameof(settings.Mode), $"Unexpected mode value: {settings.Mode}")
	};

	private static bool IsTableRow(WebElementData e, HTMLTableExtractorSettings settings) => settings.Mode switch
	{
		HTMLTableExtractorMode.Default => e.IsTableRowByTag(),
		HTMLTableExtractorMode.AccessibilityBased => e.IsTableRowByRole(),
		_ => throw new ArgumentOutOfRangeException(nameof(settings.Mode), $"Unexpected mode value: {settings.Mode}")
	};

	private static bool IsTableCell(WebElementData e, HTMLTableExtractorSettings settings) => settings.Mode switch
	{
		HTMLTableExtractorMode.Default => e.IsTableCellByTag() || e.IsTableCellHeaderByTag(),
		HTMLTableExtractorMode.AccessibilityBased => e.IsTableCellByRole() || e.IsTableCellHeaderByRole(),
		_ => throw new ArgumentOutOfRangeException(nameof(settings.Mode), $"Unexpected mode value: {settings.Mode}")
	};

	private static bool IsTableCellHeader(WebElementData e, HTMLTableExtractorSettings settings) => settings.Mode switch
	{
		HTMLTableExtractorMode.Default => e.IsTableCellHeaderByTag(),
		HTMLTableExtractorMode.AccessibilityBased => e.IsTableCellHeaderByRole(),
		_ => throw new ArgumentOutOfRangeException(nameof(settings.Mode), $"Unexpected mode value: {settings.Mode}")
	};
}
