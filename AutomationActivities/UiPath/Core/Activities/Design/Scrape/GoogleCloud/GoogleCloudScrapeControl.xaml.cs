/*
 * Supplies the designer settings control for the Google Cloud OCR engine, and a factory that
 * connects the control to that engine. The factory gives the engine a delegate that builds a new
 * control on each call. The control binds its layout to itself. It checks the Scale and API key
 * text boxes whenever their text changes and raises ErrorsChanged with the name of the property it
 * just checked. When they load, the profile, detection mode and region combo boxes fill themselves
 * with every value of their enum and preselect a default.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UiPath.OCR.Contracts.Scrape;
using UiPath.Vision.Core.OCR;
using UiPath.Vision.OCR;

using scrapecontrol = UiPath.Core.Activities.Scrape.GoogleCloud.GoogleCloudScrapeControlBase;

namespace UiPath.Core.Activities.Design.Scrape.GoogleCloud
{
    public class GoogleCloudScrapeEngineFactory : ScrapeEngineFactory
    {
        public override ScrapeEngineBase CreateEngine() => new Core.Activities.Scrape.GoogleCloud.GoogleCloudScrapeEngine(() => new GoogleCloudScrapeControl());
    }

    internal partial class GoogleCloudScrapeControl : scrapecontrol
    {
        /// <summary>
        /// Both text-box handlers write this flag, so HasErrors reports only the result of
        /// whichever box changed last.
        /// </summary>
        private bool _hasErrors;

        public override event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public override bool HasErrors => _hasErrors;

        public GoogleCloudScrapeControl()
        {
            Usage = ScrapeEngineUsages.Recognize;
            InitializeComponent();
            LayoutRoot.DataContext = this;
        }

        private void ScaleTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any whole number passes, so "2" clears the flag, while "1.5" or an empty box sets
            // it.
            _hasErrors = !int.TryParse(ScaleTextBox.Text, out _);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Scale)));
        }

        private void ApiKeyTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _hasErrors = string.IsNullOrWhiteSpace(ApiKeyTextBox.Text);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(ApiKey)));
        }

        private void ProfileComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (ProfileComboBox is null) return;

            // Document is preselected before the items are supplied; the detection mode and region
            // handlers below follow the same order.
            ProfileComboBox.SelectedValue = OCRProfile.Document;
            ProfileComboBox.ItemsSource = Enum.GetValues(typeof(OCRProfile)).Cast<OCRProfile>();
        }

        private void DetectionModeComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (DetectionModeComboBox is null) return;

            DetectionModeComboBox.SelectedValue = GoogleCloudDetectionMode.Document;
            DetectionModeComboBox.ItemsSource = Enum.GetValues(typeof(GoogleCloudDetectionMode)).Cast<GoogleCloudDetectionMode>();
        }

        private void RegionComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (RegionComboBox is null) return;

            RegionComboBox.SelectedValue = GoogleCloudRegion.Global;
            RegionComboBox.ItemsSource = Enum.GetValues(typeof(GoogleCloudRegion)).Cast<GoogleCloudRegion>();
        }
    }
}
