namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// How the text of an element is scraped for its preview; the preview filters the methods that
/// an activity offers.
/// </summary>
public enum NScrapingMethod
{
}
