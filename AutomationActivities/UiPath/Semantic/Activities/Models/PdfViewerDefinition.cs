/*
 * Describes a PDF viewer app: whether its file path is inferred, and which selectors and attribute
 * give the page index; each PdfViewerPageIndexSelector adds find-all and visibility flags.
 */
namespace UiPath.Semantic.Activities.Models;

internal class PdfViewerDefinition
{
    public string Name { get; init; }

    public string App { get; init; }

    public bool InferPdfFilePath { get; init; }

    public string[] PageIndexSelectors { get; init; }

    public PdfViewerPageIndexSelector[] PageIndexData { get; init; }

    public string PageIndexAttribute { get; init; }
}

internal class PdfViewerPageIndexSelector
{
    public string Selector { get;init;}

    public bool FindAll { get; init; }

    public bool EnsureVisibilityByAAState { get; init; }

    public bool EnsureVisibility { get; init; }

    public string Attribute { get; init; }
}
