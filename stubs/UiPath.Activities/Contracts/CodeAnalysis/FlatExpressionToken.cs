// Stand-in for UiPath.Activities.Contracts.CodeAnalysis.FlatExpressionToken of the design host: one
// token of an expression, its kind and its text.
namespace UiPath.Activities.Contracts.CodeAnalysis
{
    public class FlatExpressionToken
    {
        public FlatExpressionToken(TokenType type, string stringRepresentation)
        {
            Type = type;
            StringRepresentation = stringRepresentation;
        }

        public TokenType Type { get; }

        public string StringRepresentation { get; }
    }
}
