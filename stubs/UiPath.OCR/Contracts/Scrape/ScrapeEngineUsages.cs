// Stand-in for the outside OCR library's scrape engine usages (UiPath.OCR.Contracts.Scrape): what
// an engine's options are asked for.
namespace UiPath.OCR.Contracts.Scrape
{
    public enum ScrapeEngineUsages
    {
        DesignTimeInput,
        Recognize,
        ScreenOnly,
    }
}
