using System.Activities;
using System.Activities.Expressions;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class ArgumentExtensions
    {
        /// <summary>
        /// Gives the argument the value for this run when the workflow set nothing for it.
        /// </summary>
        public static void SetIfNull<T>(this InArgument<T> argument, IActivityContextWrapper context, T value)
        {
            if (argument != null && argument.Expression == null)
            {
                context.Set(argument, value);
            }
        }

        /// <summary>
        /// The argument's value in the wrapped activity context.
        /// </summary>
        public static T Get<T>(this InArgument<T> argument, IActivityContextWrapper context) => context.Get(argument);

        public static T Get<T>(this InOutArgument<T> argument, IActivityContextWrapper context) => context.Get(argument);

        /// <summary>
        /// A new argument with the same value: a literal is copied, any other expression is
        /// shared; null for no argument.
        /// </summary>
        public static InArgument<T> Clone<T>(this InArgument<T> argument) =>
            argument?.Expression switch
            {
                null => argument == null ? null : new InArgument<T>(),
                Literal<T> literal => new InArgument<T>(literal.Value),
                var expression => new InArgument<T>(expression)
            };

        /// <summary>
        /// The argument is not set, or it holds the given value as a literal.
        /// </summary>
        public static bool IsEmptyOrDefault<T>(this InArgument<T> argument, T defaultValue = default) =>
            argument?.Expression == null
            || argument.Expression is Literal<T> literal && EqualityComparer<T>.Default.Equals(literal.Value, defaultValue);

        /// <summary>
        /// The argument is not set, or it holds a value other than the given one as a literal.
        /// </summary>
        public static bool IsEmptyOrNonDefault<T>(this InArgument<T> argument, T defaultValue = default) =>
            argument?.Expression == null
            || argument.Expression is Literal<T> literal && !EqualityComparer<T>.Default.Equals(literal.Value, defaultValue);

        /// <summary>
        /// A duration in seconds as whole milliseconds.
        /// </summary>
        public static int GetAsMilliseconds(this InArgument<double> seconds, ActivityContext context) =>
            (int)(seconds.Get(context) * 1000);

        public static int GetAsMilliseconds(this InArgument<double> seconds, IActivityContextWrapper context) =>
            (int)(context.Get(seconds) * 1000);
    }
}
