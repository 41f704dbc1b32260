using System;
using System.Linq;
using UiPath.Shared.Activities.Design.Services.Interfaces;

namespace UiPath.Shared.Activities.Design.Services
{
    /// <summary>
    /// Reads and writes the expression text of a single enum value, such as "KeyModifiers.Alt".
    /// </summary>
    public class EnumService : IEnumService
    {
        public virtual int? ParseExpression(Type enumType, string expressionText)
        {
            return ParseName(enumType, expressionText);
        }

        public virtual string GetExpressionTextFromLiteral(Type enumType, object literal)
        {
            return literal == null ? null : $"{enumType.FullName}.{Enum.GetName(enumType, literal)}";
        }

        /// <summary>
        /// The value named by the last dotted part of the text, ignoring case; null when the text
        /// names no value of the enum.
        /// </summary>
        protected static int? ParseName(Type enumType, string text)
        {
            var name = text?.Trim().Split('.').Last().Trim();
            if (string.IsNullOrEmpty(name))
                return null;

            var match = Enum.GetNames(enumType).FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            return match == null ? null : Convert.ToInt32(Enum.Parse(enumType, match));
        }
    }
}
