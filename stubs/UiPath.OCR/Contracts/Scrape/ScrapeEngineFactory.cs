// Stand-in for the outside OCR library's scrape engine factory (UiPath.OCR.Contracts.Scrape): the
// library asks a factory for an engine, for a given usage when it has one.
namespace UiPath.OCR.Contracts.Scrape
{
    public abstract class ScrapeEngineFactory
    {
        public abstract ScrapeEngineBase CreateEngine();

        public virtual ScrapeEngineBase CreateEngine(ScrapeEngineUsages usage) => CreateEngine();
    }
}
