/*
 * Raw element that lists its extractor names and its recommended ones, plus a recommendation flag.
 */
namespace UiPath.Semantic.Activities.Models;
internal interface IRawUniversalExtractorElement : IRawElement
{
    bool IsRecommended { get; }
    string[] ExtractorNames { get; }
    string[] RecommendedExtractorNames { get; }
}
