/*
 * Paste result with status and message, whose Metadata starts as a fresh empty instance rather
 * than null.
 */
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.Semantic.Activities.Contracts.Models;

public class PasteSchemaResponse
{
    internal PasteSchemaResponse()
    {
    }

    public PasteOperationStatusCode Status { get; internal set; }

    public string StatusMessage { get; internal set; }

    public PasteSchemaMetadata Metadata { get; internal set; } = new();
}
