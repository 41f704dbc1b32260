namespace UiPath.UIAutomationNext.Contracts;

internal interface ISearchService
{
}
