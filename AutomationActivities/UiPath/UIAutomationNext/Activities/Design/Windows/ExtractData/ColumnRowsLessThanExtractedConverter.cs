/*
 * Multi-binding converter that reports whether one extracted column has fewer rows with values
 * than the preview view model's MaxRows. It expects the preview view model as the first bound
 * value and the column as the second.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.Windows.ExtractData
{
    /// <summary>
    /// Column rows have less rows than extracted
    /// </summary>
    internal class ColumnRowsLessThanExtractedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return false;
            if (values.Length < 2)
                return false;

            // A null or short value array yields false, but values of the wrong type yield true.
            if (!(values[0] is DataPreviewViewModel viewModel))
                return true;

            if (!(values[1] is DataColumn dataColumn))
                return true;

            // The column is matched by its ReferenceName against ColumnName, and a column with no
            // match counts as zero rows, so with MaxRows 5 the result is true.
            var rows = viewModel.Columns.FirstOrDefault(c => c.ColumnName == dataColumn.ReferenceName)?.RowsWithValue ?? 0;
            var maxRows = viewModel.MaxRows;

            return rows < maxRows;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => null;
    }
}
