// Stand-in for the outside OCR library's scrape engine base (UiPath.OCR.Contracts.Scrape); the
// project calls none of its members.
namespace UiPath.OCR.Contracts.Scrape
{
    public abstract class ScrapeEngineBase
    {
    }
}
