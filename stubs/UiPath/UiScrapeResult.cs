// Stand-in for the native automation driver's UiScrapeResult COM interface (the driver's type library is not here).
namespace UiPath
{
    public interface UiScrapeResult
    {
        /// <summary>The text that the scrape read.</summary>
        string text { get; }
    }
}
