/*
 * Null-tolerant lookups into runtime-collected data: each finds an analysis result by id and then
 * an image or information entry inside it, taking the first match when ids repeat.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers;

internal static class ActivityRuntimeCollectedDataExtensions
{
    /// <summary>
    /// Returns true only when the result, the image and non-whitespace image content are all found;
    /// if the image exists but its content is empty or whitespace, image is still set while false
    /// is returned.
    /// </summary>
    public static bool GetImage(
        this ActivityRuntimeCollectedData? content,
        string analysisResultId,
        string imageId,
        [NotNullWhen(true)] out CollectedImage? image)
    {
        image = null;

        if (content == null)
        {
            return false;
        }

        AnalysisResult? analysisResult =
            content.AnalysisResult?.FirstOrDefault(ar => ar.Id == analysisResultId);

        if (analysisResult == null)
        {
            return false;
        }

        image = analysisResult.Images.FirstOrDefault(img => img.Id == imageId);

        if (string.IsNullOrWhiteSpace(image?.Content))
        {
            return false;
        }

        return true;
    }

    public static AnalysisResult? GetAnalysisResult(
        this ActivityRuntimeCollectedData? content,
        string resultId)
    {
        if (content == null)
        {
            return null;
        }

        return content.AnalysisResult?.FirstOrDefault(ar => ar.Id == resultId);
    }

    /// <summary>
    /// A null content or an unknown result id yields null through GetAnalysisResult, before any
    /// information lookup.
    /// </summary>
    public static AnalysisInformation? GetAnalysisInformation(
        this ActivityRuntimeCollectedData? content,
        string resultId,
        string informationId)
    {
        AnalysisResult? analysisResult = content.GetAnalysisResult(resultId);

        if (analysisResult == null)
        {
            return null;
        }

        return analysisResult.AnalysisInformation?.FirstOrDefault(ai => ai.Id == informationId);
    }
}
