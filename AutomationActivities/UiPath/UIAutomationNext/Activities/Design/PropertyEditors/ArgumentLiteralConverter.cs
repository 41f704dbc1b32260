using System;
using System.Activities;
using System.Activities.Expressions;
using System.Globalization;
using System.Windows.Data;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Shows the constant an in argument holds, and stores a picked value as a new in argument of
    /// that value's type; an argument holding an expression shows no value.
    /// </summary>
    internal class ArgumentLiteralConverter : IValueConverter
    {
        public static ArgumentLiteralConverter Instance { get; } = new();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var expression = (value as Argument)?.Expression;
            if (expression == null || !expression.GetType().IsGenericType || expression.GetType().GetGenericTypeDefinition() != typeof(Literal<>))
            {
                return null;
            }

            return expression.GetType().GetProperty(nameof(Literal<object>.Value))?.GetValue(expression);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value == null ? null : Activator.CreateInstance(typeof(InArgument<>).MakeGenericType(value.GetType()), value);
    }
}
