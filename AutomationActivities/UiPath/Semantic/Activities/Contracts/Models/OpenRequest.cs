/*
 * Request to open a titled schema source with an OCR project id, and its response, whose fields
 * only this assembly sets.
 */
namespace UiPath.Semantic.Activities.Contracts.Models;

using UiPath.UIAutomationNext.API.Enums;

public sealed class OpenResponse
{
    public OpenOperationStatusCode StatusCode { get; internal set; }

    public string StatusMessage { get; internal set; }
}

public sealed class OpenRequest
{
    public string SourceTitle { get; set; }

    public ISchemaData Source { get; set; }

    public string OCRProjectId { get; set; }
}
