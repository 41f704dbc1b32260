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
