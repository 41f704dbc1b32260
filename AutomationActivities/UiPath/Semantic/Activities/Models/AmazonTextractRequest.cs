using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Request of a key-value extraction: the indicated node, or a file with its pages, or an image.
/// </summary>
internal record AmazonTextractRequest : IExtractSchemaRequest
{
    public IUiNodeX Node { get; init; }

    public NBrowserType BrowserType { get; init; }

    public string FilePath { get; init; }

    public FilePageRange FilePageRange { get; init; }

    public PdfInfo PdfInfo { get; init; }

    public string ImageBase64 { get; init; }

    public Size ImageSize { get; init; }
}
