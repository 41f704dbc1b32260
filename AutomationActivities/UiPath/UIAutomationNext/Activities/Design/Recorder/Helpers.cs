/*
 * Enums for advanced analysis: an element's hierarchy type, the matching type, and the success or
 * failure status.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

internal enum AdvancedAnalysisHierarchyType
{
    Match,
    Candidate,
    Ancestor
}

internal enum AdvancedAnalysisMatchingType
{
    Default,
    Fuzzy,
    Regex
}

internal enum AdvancedAnalysisStatusCode
{
    Success, Failure
}
