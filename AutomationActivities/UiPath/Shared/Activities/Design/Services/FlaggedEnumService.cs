using System;
using System.Linq;
using UiPath.Shared.Activities.Services;

namespace UiPath.Shared.Activities.Design.Services
{
    /// <summary>
    /// Reads and writes the expression text of a combination of flags, such as
    /// "KeyModifiers.Alt Or KeyModifiers.Ctrl" in Visual Basic or "KeyModifiers.Alt | KeyModifiers.Ctrl" in C#.
    /// </summary>
    public class FlaggedEnumService : EnumService
    {
        private static readonly string[] s_separators = { "|", " Or ", " or ", " OR " };

        /// <summary>
        /// The combined value of every flag the text names; null when any part names no flag.
        /// </summary>
        public override int? ParseExpression(Type enumType, string expressionText)
        {
            if (string.IsNullOrWhiteSpace(expressionText))
                return null;

            var result = 0;
            foreach (var part in expressionText.Split(s_separators, StringSplitOptions.RemoveEmptyEntries))
            {
                var value = ParseName(enumType, part.Trim().Trim('(', ')'));
                if (value == null)
                    return null;
                result |= value.Value;
            }

            return result;
        }

        /// <summary>
        /// The set flags joined with the project language's or-operator; a zero value is written
        /// by the name it has.
        /// </summary>
        public override string GetExpressionTextFromLiteral(Type enumType, object literal)
        {
            if (literal == null)
                return null;

            var value = Convert.ToInt32(literal);
            var flags = Enum.GetValues(enumType).Cast<object>()
                .Select(Convert.ToInt32)
                .Where(v => v != 0 && (value & v) == v)
                .Distinct()
                .Select(v => base.GetExpressionTextFromLiteral(enumType, Enum.ToObject(enumType, v)))
                .ToArray();

            if (flags.Length == 0)
                return base.GetExpressionTextFromLiteral(enumType, literal);

            var separator = ArgumentFactoryHelper.ProjectLanguage == Language.CSharp ? " | " : " Or ";
            return string.Join(separator, flags);
        }
    }
}
