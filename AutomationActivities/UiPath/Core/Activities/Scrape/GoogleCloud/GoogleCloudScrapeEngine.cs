using System;
using UiPath.OCR.Contracts.Scrape;

namespace UiPath.Core.Activities.Scrape.GoogleCloud
{
    /// <summary>
    /// The scrape engine of the Google cloud engine; it asks for its options through the control it is given.
    /// </summary>
    public class GoogleCloudScrapeEngine : ScrapeEngineBase
    {
        public GoogleCloudScrapeEngine(Func<GoogleCloudScrapeControlBase> createControl)
        {
            CreateControl = createControl;
        }

        public Func<GoogleCloudScrapeControlBase> CreateControl { get; }
    }
}
