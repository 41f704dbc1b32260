/*
 * Result of an extraction with status, message and schema data, which only this assembly can
 * create or set.
 */
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.Semantic.Activities.Contracts.Models;

public class ExtractResponse
{
    internal ExtractResponse()
    {
    }

    public ExtractOperationStatusCode Status { get; internal set; }

    public string StatusMessage { get; internal set; }

    public SchemaData SchemaData { get; internal set; }
}
