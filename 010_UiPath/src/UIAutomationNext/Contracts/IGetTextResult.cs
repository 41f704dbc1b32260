namespace UiPath.UIAutomationNext.Contracts;

internal interface IGetTextResult
{
    /// <summary>
    /// The text read, trimmed.
    /// </summary>
    string Text { get; }
}
