/*
 * Binds each flag of a KeyModifiers value to its own check box. Convert caches the bound value and
 * reports whether the parameter's flag is set in it, and ConvertBack flips that flag in the cached
 * value and returns it. Any exception gives false or leaves the binding untouched.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using UiPath.Core;

namespace UiPath.Core.Activities.Design
{
    partial class KeyModifiersEnumConverter : IValueConverter
    {
        private KeyModifiers _currentKeyModifiers;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null || (!(value is KeyModifiers) && !(value is MonitoringKeyModifiers)))
                {
                    return false;
                }
                _currentKeyModifiers = (KeyModifiers)value;
                KeyModifiers key = (KeyModifiers)parameter;
                // A raw value of 65535 leaves every check box unchecked, whatever flag the
                // parameter names.
                if ((int)_currentKeyModifiers == 65535)
                {
                    // Value can not be Dynamic
                    return false;
                }

                return _currentKeyModifiers.HasFlag(key);
            }
            catch
            {

            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Toggles the parameter's flag in the value cached by the last Convert call, so
                // Convert must have run before on this instance.
                _currentKeyModifiers ^= (KeyModifiers)parameter;
                return _currentKeyModifiers;
            }
            catch
            {

            }
            return Binding.DoNothing;
        }
    }
}
