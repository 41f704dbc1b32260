using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Asks for the schema of a PDF file, on the pages of the range when one is given.
/// </summary>
internal record PdfExtractSchemaRequest : IExtractSchemaRequest
{
    public string FilePath { get; init; }

    public FilePageRange FilePageRange { get; init; }

    /// <summary>
    /// The node of the viewer that shows the file, when it is shown.
    /// </summary>
    public IUiNodeX RootNode { get; init; }
}
