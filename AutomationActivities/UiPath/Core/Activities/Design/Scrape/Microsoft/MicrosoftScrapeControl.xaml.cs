/*
 * A WPF settings control for the Microsoft OCR scrape engine. The constructor stores the usage and
 * binds the layout root to this control. The Loaded handlers then fill the profile combo box with
 * every OCRProfile value and fill the language combo box with the Microsoft engine's languages,
 * preselecting an English-like one. The language text box gets that same language, shortened to a
 * two-letter ISO code when an installed culture's display name matches it. Each edit of the scale
 * text box recomputes HasErrors and raises ErrorsChanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UiPath.Core.Activities.Scrape.Microsoft;
using UiPath.OCR.Contracts.Scrape;
using UiPath.Vision.OCR;
using UiPath.Vision.OCR.Engine;

namespace UiPath.Core.Activities.Design.Scrape.Microsoft
{
    /// <summary>
    /// Interaction logic for MicrosoftScrapeControl.xaml
    /// </summary>
    internal partial class MicrosoftScrapeControl : MicrosoftScrapeControlBase
    {
        /// <summary>
        /// Built once per type, then searched by display name in GetCultureShortName; it covers
        /// neutral, specific and installed Win32 cultures.
        /// </summary>
        private static CultureInfo[] _cultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures | CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);
        private bool _hasErrors;

        public override bool HasErrors => _hasErrors;

        public override event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public MicrosoftScrapeControl(ScrapeEngineUsages usage)
        {
            Usage = usage;

            InitializeComponent();
            // Bindings in the XAML resolve against this control's own properties, such as Scale.
            LayoutRoot.DataContext = this;
        }

        public MicrosoftScrapeControl() : this(ScrapeEngineUsages.DesignTimeInput) { }

        private void LanguagesComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateLanguagesComboBox();
        }

        private void ProfileComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (ProfileComboBox is null)
            {
                return;
            }

            // The selected value is set to Default before ItemsSource is assigned.
            ProfileComboBox.SelectedValue = OCRProfile.Default;
            ProfileComboBox.ItemsSource = Enum.GetValues(typeof(OCRProfile)).Cast<OCRProfile>();
        }

        private void LanguagesTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (LanguagesTextBox is null)
            {
                return;
            }

            // This picks the same language as the combo box preselection, but shows its short
            // name, for example "en" rather than "English".
            LanguagesTextBox.Text = GetCultureShortName(GetEnglishLanguage(EngineProvider.GetLanguages(Engines.Microsoft).ToArray()));
        }

        private void UpdateLanguagesComboBox()
        {
            var ocrLanguages = EngineProvider.GetLanguages(Engines.Microsoft).ToArray();
            if (LanguagesComboBox is { })
            {
                LanguagesComboBox.ItemsSource = ocrLanguages;
                LanguagesComboBox.SelectedValue = GetEnglishLanguage(ocrLanguages);
            }
        }

        private string GetEnglishLanguage(string[] ocrLanguages)
        {
            // First pass, for example ["French", "English (US)"] gives "English (US)". The second
            // pass, on "eng", runs only if nothing contains "english". If neither matches, the
            // first entry is used. An empty array gives null.
            string selectedLanguage = ocrLanguages.FirstOrDefault(language => language.ToLowerInvariant().Contains("english"));

            selectedLanguage ??= ocrLanguages.FirstOrDefault(language => language.ToLowerInvariant().Contains("eng"));

            if (selectedLanguage is null && ocrLanguages.Length > 0)
            {
                selectedLanguage = ocrLanguages.First();
            }

            return selectedLanguage;
        }

        internal static string GetCultureShortName(string culture)
        {
            // The match is a case-insensitive ordinal comparison with DisplayName, so "english"
            // matches the neutral culture "English" and gives "en". A name with no matching
            // culture, or null, is returned unchanged.
            var cultureInfo = _cultures.FirstOrDefault(cultureInfo => string.Equals(culture, cultureInfo.DisplayName, StringComparison.OrdinalIgnoreCase));
            if (cultureInfo is null)
            {
                return culture;
            }
            return cultureInfo.TwoLetterISOLanguageName;
        }

        private void ScaleTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text that is not an integer sets the error flag, for example "", "1.5" or "abc";
            // "2" clears it.
            _hasErrors = !int.TryParse(ScaleTextBox.Text, out _);

            // The event is raised on every text change, even when the flag stays the same, and is
            // always reported against Scale.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Scale)));
        }
    }
}
