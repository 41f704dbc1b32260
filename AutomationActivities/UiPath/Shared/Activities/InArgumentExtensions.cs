using System;
using System.Activities;
using System.Activities.Expressions;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// Reads the value that an argument holds as a literal. An argument bound to a variable or to
    /// any other expression has no value at design time.
    /// </summary>
    internal static class InArgumentExtensions
    {
        public static bool TryGetInArgumentValue<T>(this InArgument<T> argument, out T value)
        {
            if (argument?.Expression is Literal<T> literal)
            {
                value = literal.Value;
                return true;
            }

            value = default;
            return false;
        }

        /// <summary>
        /// The literal value of an in-out argument: the value of the location it was given.
        /// </summary>
        public static bool TryGetInOutArgumentValue<T>(InOutArgument<T> argument, out T value)
        {
            if (argument?.Expression is Literal<Location<T>> literal && literal.Value != null)
            {
                value = literal.Value.Value;
                return true;
            }

            value = default;
            return false;
        }

        /// <summary>
        /// The literal value of an argument of a value type; null for an expression or no argument.
        /// </summary>
        public static T? GetArgumentLiteralValue<T>(this InArgument<T> argument) where T : struct =>
            argument.TryGetInArgumentValue(out var value) ? value : null;

        /// <summary>
        /// The member of an enum argument, given as a literal or as an expression that names the
        /// member, such as NDateSelectionType.Single.
        /// </summary>
        public static bool TryGetEnumValue<T>(this InArgument<T> argument, out T value) where T : struct, Enum
        {
            if (argument.TryGetInArgumentValue(out value))
            {
                return true;
            }

            var text = (argument?.Expression as ITextExpression)?.ExpressionText;
            return Enum.TryParse(text?.Substring(text.LastIndexOf('.') + 1).Trim(), out value);
        }

        /// <summary>
        /// The argument is not set, or holds a null or empty literal.
        /// </summary>
        public static bool IsEmpty<T>(this InArgument<T> argument) =>
            argument?.Expression == null
            || argument.Expression is Literal<T> literal && (literal.Value == null || literal.Value is string text && text.Length == 0);

        /// <summary>
        /// The argument is not set, or holds a literal text that is empty or only white space.
        /// </summary>
        public static bool IsEmptyString(this InArgument<string> argument) =>
            argument?.Expression == null
            || argument.Expression is Literal<string> literal && string.IsNullOrWhiteSpace(literal.Value);

        /// <summary>
        /// The text of the argument: its literal value, or the text of its expression; null for
        /// no argument.
        /// </summary>
        public static string AsString(this InArgument<string> argument) =>
            argument?.Expression switch
            {
                Literal<string> literal => literal.Value,
                ITextExpression expression => expression.ExpressionText,
                _ => null
            };

        /// <summary>
        /// The literal value of the argument; an argument that is not set takes the project setting
        /// of the key instead. False for an expression, or for a setting the project does not hold.
        /// </summary>
        public static bool TryGetValue<T>(this InArgument<T> argument, string settingKey, out T value)
        {
            if (argument?.Expression == null)
            {
                return UiPath.Shared.Contracts.PropertySettings.TryGetSettingsValue(settingKey, out value);
            }

            return argument.TryGetInArgumentValue(out value);
        }

        /// <summary>
        /// The value of a literal argument of a reference type, or null.
        /// </summary>
        public static T GetInArgumentValue<T>(this InArgument<T> argument) where T : class
        {
            return argument.TryGetInArgumentValue(out var value) ? value : null;
        }
    }
}
