/*
 * Reports whether a bound argument is empty. It gives true when the value is null, is not a
 * ModelItem, or its Expression property has no computed value, and false when an expression is
 * set. Any exception is logged and gives false.
 */
using System;
using System.Activities.Presentation.Model;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UiPath.Core.Activities.Design
{
    public class InArgumentToBoolConverter:IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            var result = false;
            try
            {
                var converter = TypeDescriptor.GetConverter(typeof(bool));
                if (value == null)
                    return true;
                var modelItem = value as ModelItem;
                if (modelItem == null)
                    return true;
                // An argument without an Expression property makes this indexer throw, which lands
                // in the catch and leaves the result false.
                result = modelItem.Properties["Expression"].ComputedValue != null ? false : true;
            }
            catch (Exception ex)
            {
                // Some properties used by the converter don't exist on the InArgument (eg ClippingRegion)
                AppLog.Instance.Info(ex.Message);
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion
    }
}
