using System;
using UiPath.OCR.Contracts.Scrape;

namespace UiPath.Core.Activities.Scrape.MicrosoftAzure
{
    /// <summary>
    /// The scrape engine of the Azure computer vision engine; it asks for its options through the control it is given.
    /// </summary>
    public class MicrosoftAzureComputerVisionScrapeEngine : ScrapeEngineBase
    {
        public MicrosoftAzureComputerVisionScrapeEngine(Func<MicrosoftAzureComputerVisionScrapeControlBase> createControl)
        {
            CreateControl = createControl;
        }

        public Func<MicrosoftAzureComputerVisionScrapeControlBase> CreateControl { get; }
    }
}
