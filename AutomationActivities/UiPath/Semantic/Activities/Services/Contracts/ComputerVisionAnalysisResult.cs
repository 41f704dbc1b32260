/*
 * Immutable result of a computer vision analysis: anchor relations, CV element data, tables, a
 * content type and word infos, each nullable so that absent parts stay null.
 */
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal record ComputerVisionAnalysisResult
{
    public IReadOnlyCollection<IAnchorRelation>? AnchorRelations { get; init; }
    public CvElementData[]? CvElementData { get; init; }
    public CvTableData[]? Tables { get; init; }
    public string? ContentType { get; init; }
    public IReadOnlyCollection<IWordInfo>? WordInfos { get; init; }
}
