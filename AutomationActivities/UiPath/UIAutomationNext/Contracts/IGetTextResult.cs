namespace UiPath.UIAutomationNext.Contracts;

internal interface IGetTextResult
{
    /// <summary>
    /// The text read, trimmed.
    /// </summary>
    string Text { get; }

    /// <summary>
    /// The words of the text with their areas; null when the method gives none.
    /// </summary>
    IEnumerable<UiPath.UIAutomationNext.Models.WordInfoModel> Words { get; }

    UiPath.UIAutomationNext.Enums.GetTextMethod Method { get; }
}
