/*
 * Creates Tesseract scrape engines. Each engine gets a delegate that builds a new
 * TesseractScrapeControl on each call, either with the given usage or with the parameterless
 * constructor's design-time input default.
 */
using UiPath.Core.Activities.Scrape.Tesseract;
using UiPath.OCR.Contracts.Scrape;

namespace UiPath.Core.Activities.Design.Scrape.Tesseract
{
    public class TesseractScrapeEngineFactory : ScrapeEngineFactory
    {
        public override ScrapeEngineBase CreateEngine() =>
            new TesseractScrapeEngine(() => new TesseractScrapeControl());

        public override ScrapeEngineBase CreateEngine(ScrapeEngineUsages usage) =>
            new TesseractScrapeEngine(() => new TesseractScrapeControl(usage));
    }
}
