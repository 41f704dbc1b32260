using System.Activities;

namespace UiPath.Shared.Activities
{
    /// <summary>
    /// The value of a literal argument of a value type, or null when the argument holds no literal.
    /// </summary>
    internal static class InArgumentValueExtensions
    {
        public static T? GetInArgumentValue<T>(this InArgument<T> argument) where T : struct
        {
            return argument.TryGetInArgumentValue(out var value) ? value : null;
        }
    }
}
