/*
 * Holds the data for a digitize request message: the target URL, the indicated data and whether a
 * megapixels header is required.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal partial record DocumentUnderstandingDigitizeCreateMessageRequest
{
    public string Url { get; init; }

    public global::UiPath.Semantic.Activities.Models.IndicatedData Data { get; init; }

    public bool IsMegapixelsHeaderRequired { get; init; }
}
