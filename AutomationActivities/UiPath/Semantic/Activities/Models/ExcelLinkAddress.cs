namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Where cells copied from a workbook come from: the workbook's file, the sheet and the range.
/// </summary>
internal record ExcelLinkAddress(string FilePath, string SheetName, string SheetRange);
