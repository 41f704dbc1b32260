namespace UiPath.UIAutomationNext.Contracts;

internal interface IDomainParserService
{
    /// <summary>The domain a page's address is registered under, such as example.com.</summary>
    string GetRegistrableDomain(string url);

    /// <summary>The registrable domain of a web page, or the file name of a local page.</summary>
    string GetRegistrableDomainOrLocalFile(string url);
}
