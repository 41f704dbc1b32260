using System.Collections.Generic;
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// How a paste of copied data into a form ended, and which source field went to which target field.
/// </summary>
public class PasteClipboardAISchemaResponse
{
    public bool IsFullSchemaExecuted { get; set; }

    public KeyValuePair<string, string>[] Mappings { get; set; }

    public PasteOperationStatusCode StatusCode { get; set; }

    public string StatusMessage { get; set; }

    public string OperationId { get; set; }
}
