/*
 * Describes a PDF viewer: optional title and whether it is used, file path and name, and a secure
 * flag.
 */
namespace UiPath.Semantic.Activities.Models;

internal record PdfViewerInfo
{
    public string? Title { get; set; }

    public bool IsTitleUsed { get; set; }

    public string? FilePath { get; set; }

    public string FileName { get; set; }

    public bool IsSecure { get; set; }
}
