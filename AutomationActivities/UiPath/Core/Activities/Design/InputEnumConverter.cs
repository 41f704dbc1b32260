/*
 * Binds each flag of an Input value to its own check box, with the flag given as the converter
 * parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using UiPath.Core;

namespace UiPath.Core.Activities.Design
{
    class InputEnumConverter : IValueConverter
    {
        /// <summary>
        /// Holds the value last seen by Convert; ConvertBack toggles a flag in it, so a toggle
        /// relies on Convert having run first on this same instance.
        /// </summary>
        private Input _currentInput;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null || !(value is Input))
                {
                    return false;
                }
                _currentInput = (Input)value;
                Input key = (Input)parameter;

                return _currentInput.HasFlag(key);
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
                // XOR flips only the parameter's flag, e.g. a value holding flags A and B with
                // parameter B gives a value holding just A.
                _currentInput ^= (Input)parameter;
                return _currentInput;
            }
            catch
            {

            }
            return Binding.DoNothing;
        }
    }
}
