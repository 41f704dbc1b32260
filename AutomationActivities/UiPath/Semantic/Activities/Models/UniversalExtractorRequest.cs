/*
 * Describes one extraction request with indicated data, extractor type, PDF info and a
 * DUProjectId.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal record UniversalExtractorRequest : IExtractSchemaRequest
{
    public UniversalExtractorRequest()
    {
    }

    public IndicatedData IndicatedData { get; init; }

    public UniversalExtractorType Type { get; init; }

    /// <summary>
    /// Unlike the init-only members, this can change after construction.
    /// </summary>
    public PdfInfo PdfInfo { get; set; }

    public string DUProjectId { get; init; }
}
