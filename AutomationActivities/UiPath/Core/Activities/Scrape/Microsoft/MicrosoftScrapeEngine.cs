using System;
using UiPath.OCR.Contracts.Scrape;

namespace UiPath.Core.Activities.Scrape.Microsoft
{
    /// <summary>
    /// The scrape engine of the local Windows engine; it asks for its options through the control it is given.
    /// </summary>
    public class MicrosoftScrapeEngine : ScrapeEngineBase
    {
        public MicrosoftScrapeEngine(Func<MicrosoftScrapeControlBase> createControl)
        {
            CreateControl = createControl;
        }

        public Func<MicrosoftScrapeControlBase> CreateControl { get; }
    }
}
