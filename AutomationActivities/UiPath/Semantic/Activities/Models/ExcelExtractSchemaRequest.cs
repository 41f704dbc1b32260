using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Asks for the schema of a range of the workbook that the node shows, to read it or to write it.
/// </summary>
internal record ExcelExtractSchemaRequest : IExtractSchemaRequest
{
    public IUiNodeX Node { get; init; }

    public SheetRangeAddress RangeAddress { get; init; }

    public Operation Operation { get; init; }
}
