/*
 * Moves plain text between a text box and an InArgument<string>. Convert shows the value only when
 * the argument's expression is a string Literal, and empty text otherwise. ConvertBack wraps
 * non-empty text in a new InArgument<string> when the target type asks for one and returns the raw
 * text for any other target.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using UiPath.UIAutomationNext.Activities;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Converts a value which can be InArgument&lt;string&gt; or true/false to System.Object
    /// </summary>
    public class InArgumentToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            // try InArgument<string>
            var stringLiteral = (value as ModelItem).Properties["Expression"]?.Value?.GetCurrentValue() as System.Activities.Expressions.Literal<string>;
            if (stringLiteral != null) return stringLiteral.Value;

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (!string.IsNullOrEmpty(text))
            {
                if (targetType == typeof(InArgument<string>))
                    return new InArgument<string>(text);
                return text;
            }

            // Null or empty text gives null, so the bound property is set to null rather than to
            // an argument holding empty text.
            return null;
        }
        #endregion
    }
}
