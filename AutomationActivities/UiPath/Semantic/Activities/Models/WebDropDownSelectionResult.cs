/*
 * Reports the result of a dropdown selection as a result code plus the matched item texts.
 */
using UiPath.Semantic.Activities.Exceptions;

namespace UiPath.Semantic.Activities.Models;

internal class WebDropDownSelectionResult
{
    public WebDropDownSelectionResult(SemanticResultCode resultCode, string[] matchedItems)
    {
        ResultCode = resultCode;
        MatchedItems = matchedItems;
    }

    /// <summary>
    /// Leaves MatchedItems null, so readers must check for null before using it.
    /// </summary>
    public WebDropDownSelectionResult(SemanticResultCode resultCode) : this(resultCode, null)
    {
    }

    public SemanticResultCode ResultCode { get; init; }

    public string[] MatchedItems { get; init; }
}
