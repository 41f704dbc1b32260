using System;
using System.Activities.Presentation.Converters;
using System.Activities.Presentation.Model;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using UiPath.Core.Activities.Design.Scrape.Microsoft;
using UiPath.Vision.OCR.Engine;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Gives the languages that the local OCR engine of a Language property's activity can read,
    /// as the property takes them: the Microsoft engine's as short culture names ("en"), the Google
    /// engine's as its language data names ("eng").
    /// </summary>
    public class OCREngineLanguagesConverter : IValueConverter
    {
        public static OCREngineLanguagesConverter Instance { get; } = new OCREngineLanguagesConverter();

        /// <param name="value">The Language property's entry.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var owner = new ModelPropertyEntryToOwnerActivityConverter().Convert(value, typeof(ModelItem), false, culture) as ModelItem;
            return owner?.ItemType == typeof(MicrosoftOCR)
                ? EngineProvider.GetLanguages(Engines.Microsoft).Select(MicrosoftScrapeControl.GetCultureShortName).ToArray()
                : EngineProvider.GetLanguages(Engines.Tesseract);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
