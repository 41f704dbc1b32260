namespace UiPath.UIAutomationNext.Contracts;

internal interface IDomainParserService
{
}
