/*
 * Converts between WebElementData and the combined id "sessionId_elementId"; the round trip holds
 * only when neither part contains an underscore.
 */
using System;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Services;

internal static class DOMExtractorIdHelper
{
    public static (string sessionId, string elementId) SplitDomExtractorId(string extractorId)
    {
        // Empty pieces are dropped, so "s__e" splits into two parts, while "a_b_c" gives three and
        // is rejected.
        var splittedExtractorId = extractorId.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

        if (splittedExtractorId.Length != 2)
        {
            throw new ArgumentException($"Invalid DOM Extractor id - ExtractorId: {extractorId}", nameof(extractorId));
        }

        return (splittedExtractorId[0], splittedExtractorId[1]);
    }

    public static string GetDomExtractId(WebElementData webElementData) => $"{webElementData.SessionId}_{webElementData.ElementExtractionId}";
}
