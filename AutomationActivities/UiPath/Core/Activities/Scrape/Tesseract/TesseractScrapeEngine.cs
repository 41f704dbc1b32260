using System;
using UiPath.OCR.Contracts.Scrape;

namespace UiPath.Core.Activities.Scrape.Tesseract
{
    /// <summary>
    /// The scrape engine of the local Tesseract engine; it asks for its options through the control it is given.
    /// </summary>
    public class TesseractScrapeEngine : ScrapeEngineBase
    {
        public TesseractScrapeEngine(Func<TesseractScrapeControlBase> createControl)
        {
            CreateControl = createControl;
        }

        public Func<TesseractScrapeControlBase> CreateControl { get; }
    }
}
