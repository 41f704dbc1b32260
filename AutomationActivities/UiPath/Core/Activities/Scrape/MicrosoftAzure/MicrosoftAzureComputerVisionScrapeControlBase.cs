using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using UiPath.OCR.Contracts.Scrape;
using UiPath.Vision.OCR;

namespace UiPath.Core.Activities.Scrape.MicrosoftAzure
{
    /// <summary>
    /// The options of the Azure computer vision engine that a scrape asks for; a subclass lays them out and reports input errors.
    /// </summary>
    public abstract class MicrosoftAzureComputerVisionScrapeControlBase : UserControl, INotifyDataErrorInfo
    {
        public ScrapeEngineUsages Usage { get; set; }
        public string Endpoint { get; set; }
        public string ApiKey { get; set; }
        public string Languages { get; set; }
        public OCRProfile Profile { get; set; }
        public int Scale { get; set; } = 1;

        public virtual bool HasErrors => false;

        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName) => HasErrors ? new[] { propertyName } : Array.Empty<string>();
    }
}
