namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// One selector of a search that looks for several elements at once.
/// </summary>
internal interface ISelectorData
{
    string Selector { get; }
}
