/*
 * Outcome of applying a recommendation, with Success as a tri-state: true applied, false failed,
 * null canceled. Null properties are omitted from JSON, so a canceled result serializes as an
 * empty object.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;

record RecommendationApplyResult
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public bool? Success { get; init; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Message { get; set; }

    public static RecommendationApplyResult Applied(string message = null)
    {
        return new RecommendationApplyResult
        {
            Success = true,
            Message = message
        };
    }

    public static RecommendationApplyResult Failed(string message = null)
    {
        return new RecommendationApplyResult
        {
            Success = false,
            Message = message
        };
    }

    /// <summary>
    /// Canceled leaves both fields null, which callers must tell apart from a failure, whose
    /// Success is false.
    /// </summary>
    public static RecommendationApplyResult Canceled()
    {
        return new RecommendationApplyResult
        {
            Success = null,
            Message = null
        };
    }
}
