/*
 * Shows a preview for expressions made of one constant string followed only by .ToString, which is
 * the shape the special-keys autocomplete writes. The string is checked for the [k( … )] wrapper,
 * and the text inside becomes the preview, shown with the keyboard icon. Any other expression
 * returns null, so no preview appears.
 */
using UiPath.Activities.Contracts.CodeAnalysis;
using System.Linq;

namespace UiPath.UIAutomationNext.Activities.Design.Business
{
    class SpecialKeysPreviewProvider : ExpressionPreviewProvider
    {
        public override ExpressionPreview GetPreviewFor(UiPathExpression expression)
        {
            expression.GetTokens();
            var token = GetExpectedTokenValue(expression.GetTokens().ToArray());
            if (token != null)
            {
                var preview = FromKeyPress(token);
                if (preview != null)
                {
                    return new SpecialKeysPreviewResult
                    {
                        IconBrushUri = SpecialKeysIconMapper.GetDefaultIcon(),
                        Preview = preview
                    };
                }
            }

            return null;
        }

        internal static string FromKeyPress(string text)
        {
            // For "[k(enter)]", the substring starts at index 3 and has length 10 - 3 - 2 = 5,
            // which gives "enter". Blank text or text missing either marker returns null.
            if (!string.IsNullOrWhiteSpace(text) && text.StartsWith("[k(") && text.EndsWith(")]"))
            {
                return text.Substring("[k(".Length,
                    text.Length - "[k(".Length -
                    ")]".Length);
            }
            return null;
        }

        private string GetExpectedTokenValue(FlatExpressionToken[] tokens)
        {
            // This requires at least two tokens: the first a constant string, and every later one
            // a Dot token whose text is ToString. A lone string literal without .ToString
            // therefore gets no preview.
            if (tokens.Length > 1)
            {
                if (tokens[0].Type == TokenType.ConstantString)
                {
                    if (tokens.Skip(1).All(t => t.Type == TokenType.Dot && t.StringRepresentation == "ToString"))
                    {
                        return tokens[0].StringRepresentation;
                    }
                }
            }

            return null;
        }
    }

    class SpecialKeysPreviewResult : ExpressionPreview
    {
        public override string Preview { get; set; }

        public override string IconBrushUri { get; set; }
    }
}
