/*
 * Each result is either a success or a failure, and only the static factories and Cancelled can
 * set values because every setter is a private init. A success carries a search cache, filters and
 * hierarchy, while a failure carries only an error message.
 */
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

internal record AdvancedAnalysisResult
{
    public AdvancedAnalysisStatusCode Status { get; private init; }

    public string ErrorMessage { get; private init; }

    public IAdvancedAnalysisSearchCache SearchCache { get; private init; }

    public AdvancedAnalysisHierarchy Hierarchy { get; private init; }

    public AdvancedAnalysisFilters Filters { get; private init; }

    public static AdvancedAnalysisResult From(IAdvancedAnalysisSearchCache searchCache,
        AdvancedAnalysisFilters filters, AdvancedAnalysisHierarchy hierarchy)
        => new()
        {
            Status = AdvancedAnalysisStatusCode.Success,
            SearchCache = searchCache,
            Filters = filters,
            Hierarchy = hierarchy
        };

    /// <summary>
    /// For example, an InvalidOperationException yields the generic resource message, while an
    /// AdvancedAnalysisException passes its own Message through.
    /// </summary>
    public static AdvancedAnalysisResult FromException(Exception exception)
        => new() { Status = AdvancedAnalysisStatusCode.Failure, ErrorMessage = GetErrorMessage(exception) };

    public static AdvancedAnalysisResult FromErrorMessage(string errorMessage)
        => new() { Status = AdvancedAnalysisStatusCode.Failure, ErrorMessage = errorMessage };

    /// <summary>
    /// Only AdvancedAnalysisException messages reach the caller. Every other exception type is
    /// replaced by one fixed resource string.
    /// </summary>
    private static string GetErrorMessage(Exception ex) =>
        ex is not AdvancedAnalysisException ? UiPath_UIAutomationNext.UnexpectedOperationResult : ex.Message;

    /// <summary>
    /// Cancellation reuses the Failure status and differs from other failures only by its
    /// OperationCanceled message. The instance is created once and shared.
    /// </summary>
    public static AdvancedAnalysisResult Cancelled { get; } = new()
    {
        Status = AdvancedAnalysisStatusCode.Failure,
        ErrorMessage = UiPath_UIAutomationNext.OperationCanceled
    };
}
