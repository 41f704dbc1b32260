/*
 * A WPF settings control for the Tesseract OCR scrape engine. The constructor stores the usage and
 * makes the control its own binding source. The Loaded handlers fill the profile combo box with
 * every OCRProfile value and fill the language combo box with the Tesseract languages,
 * preselecting an English-like one; the language text box gets that language's full name. Choosing
 * a character-set item replaces the allowed and denied character properties. Scale text edits
 * recompute HasErrors and raise ErrorsChanged.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Scrape.Tesseract;
using UiPath.OCR.Contracts.Scrape;
using UiPath.Vision.OCR;
using UiPath.Vision.OCR.Engine;

namespace UiPath.Core.Activities.Design.Scrape.Tesseract
{
    /// <summary>
    /// Interaction logic for TesseractScrapeControl.xaml
    /// </summary>
    internal partial class TesseractScrapeControl : TesseractScrapeControlBase
    {
        private bool _hasErrors;

        public override bool HasErrors => _hasErrors;

        public override event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public TesseractScrapeControl(ScrapeEngineUsages usage)
        {
            Usage = usage;

            InitializeComponent();
            LayoutRoot.DataContext = this;
        }

        public TesseractScrapeControl() : this(ScrapeEngineUsages.DesignTimeInput) { }

        private void LanguagesComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateLanguagesCombo();
        }

        private void LanguagesTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (LanguagesTextBox is null)
            {
                return;
            }

            // Unlike the Microsoft control, the full language name is shown, with no conversion to
            // an ISO code.
            LanguagesTextBox.Text = GetEnglishLanguage(EngineProvider.GetLanguages(Engines.Tesseract));
        }

        private void ProfileComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (ProfileComboBox is null)
            {
                return;
            }

            ProfileComboBox.SelectedValue = OCRProfile.Default;
            ProfileComboBox.ItemsSource = Enum.GetValues(typeof(OCRProfile)).Cast<OCRProfile>();
        }

        private void UpdateLanguagesCombo()
        {
            var ocrLanguages = EngineProvider.GetLanguages(Engines.Tesseract);
            if (LanguagesComboBox is { })
            {
                LanguagesComboBox.ItemsSource = ocrLanguages;
                // Preselection prefers a name containing "english", then one containing "eng",
                // then the first entry. An empty list leaves the selection null.
                LanguagesComboBox.SelectedValue = GetEnglishLanguage(ocrLanguages);
            }
        }

        private string GetEnglishLanguage(string[] ocrLanguages)
        {
            string selectedLanguage = ocrLanguages.FirstOrDefault(language => language.ToLowerInvariant().Contains("english"));

            selectedLanguage ??= ocrLanguages.FirstOrDefault(language => language.ToLowerInvariant().Contains("eng"));

            if (selectedLanguage is null && ocrLanguages.Length > 0)
            {
                selectedLanguage = ocrLanguages.First();
            }

            return selectedLanguage;
        }

        private void AllowedCharactersComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clear any previous values
            AllowedChars = string.Empty;
            DeniedChars = string.Empty;

            var comboBoxItem = AllowedCharactersComboBox.SelectedItem as ComboBoxItem;

            // An item with no Tag, or a selection that is not a ComboBoxItem, leaves AllowedChars
            // empty. Otherwise AllowedChars takes the Tag's string form.
            var tag = comboBoxItem?.Tag;
            if (tag is not null)
            {
                AllowedChars = tag.ToString();
            }
        }

        private void ScaleTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any non-integer text, including empty text, sets the error flag.
            _hasErrors = !int.TryParse(ScaleTextBox.Text, out _);

            // The event is raised on every change and always names Scale.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Scale)));
        }
    }
}
