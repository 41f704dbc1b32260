using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// Pastes a row of the source into the form of the serialized node.
/// </summary>
public class PasteClipboardAISchemaRequest
{
    public string NodeData { get; set; }

    public ClipboardAISourceData Source { get; set; }

    public int RowIndex { get; set; }

    public PasteOperationMapperBehavior MapperBehavior { get; set; }
}
