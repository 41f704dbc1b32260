/*
 * Holds how many fields were filled and the error messages; ErrorCount is derived from the
 * messages and is zero by default.
 */
namespace UiPath.Semantic.Activities.Models;

internal class FillPdfSummary
{
    public int FilledCount { get; init; }
    public int ErrorCount => ErrorMessages.Count;
    public IReadOnlyDictionary<string, string> ErrorMessages { get; init; } = new Dictionary<string, string>();
}
