/*
 * Init-only record describing one Google Sheets schema extraction request: a UI node, a URL, a
 * selected range and an operation.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal record GoogleSheetsRequest : IExtractSchemaRequest
{
    public IUiNodeX Node { get; init; }
    public string Url { get; init; }
    public string SelectedRange { get; init; }
    public Operation Operation { get; init; }
}
