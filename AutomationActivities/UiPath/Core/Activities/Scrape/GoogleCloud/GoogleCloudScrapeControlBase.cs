using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using UiPath.OCR.Contracts.Scrape;
using UiPath.Vision.OCR;
using UiPath.Vision.Core.OCR;

namespace UiPath.Core.Activities.Scrape.GoogleCloud
{
    /// <summary>
    /// The options of the Google cloud engine that a scrape asks for; a subclass lays them out and reports input errors.
    /// </summary>
    public abstract class GoogleCloudScrapeControlBase : UserControl, INotifyDataErrorInfo
    {
        public ScrapeEngineUsages Usage { get; set; }
        public string ApiKey { get; set; }
        public string Languages { get; set; }
        public OCRProfile Profile { get; set; }
        public int Scale { get; set; } = 1;
        public GoogleCloudDetectionMode DetectionMode { get; set; }
        public GoogleCloudRegion Region { get; set; }

        public virtual bool HasErrors => false;

        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName) => HasErrors ? new[] { propertyName } : Array.Empty<string>();
    }
}
