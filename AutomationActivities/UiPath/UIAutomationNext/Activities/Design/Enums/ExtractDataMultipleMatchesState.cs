/*
 * Multiple-match state, starting at Undefined (0), then Confirm and NewExtraction.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Enums
{
    internal enum ExtractDataMultipleMatchesState
    {
        Undefined,
        Confirm,
        NewExtraction,
    }
}
