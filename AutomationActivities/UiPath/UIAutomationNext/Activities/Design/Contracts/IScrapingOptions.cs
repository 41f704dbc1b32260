namespace UiPath.UIAutomationNext.Activities.Design.Contracts;

/// <summary>
/// The options of a text scrape that a preview ran with.
/// </summary>
internal interface IScrapingOptions
{
}
