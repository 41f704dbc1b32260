/*
 * Trims the input and turns each dash or underscore into a space, so " a_b-c " becomes "a b c".
 * Null or whitespace-only input comes back unchanged.
 */
namespace UiPath.Core.Activities.Design.Extensions;

internal static class StringExtensions
{
    public static string CleanDashUnderscore(this string input)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            return input;
        }

        input = input.Trim();

        if (input.Contains("-") || input.Contains("_"))
        {
            var words = input.Split(new[] { '_', '-' });
            return string.Join(" ", words);
        }

        return input;
    }
}
