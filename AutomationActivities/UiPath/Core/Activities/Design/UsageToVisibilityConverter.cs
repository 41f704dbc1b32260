/*
 * Chooses between two settable Visibility values by OCR scrape engine usage: ScreenOnly gives
 * Screen, any other usage gives Document, and a value that is not a usage gives null. Converting
 * back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UiPath.OCR.Contracts.Scrape;

namespace UiPath.Core.Activities.Design
{
    internal class UsageToVisibilityConverter : IValueConverter
    {
        public Visibility Document { get; set; }
        public Visibility Screen { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not ScrapeEngineUsages usages)
            {
                return null;
            }

            return usages is ScrapeEngineUsages.ScreenOnly ? Screen : Document;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
