// Stand-in for UiPath.Activities.Contracts.CodeAnalysis.UiPathExpression of the design host: an
// expression of a workflow as the host's parser hands it over, its tokens in order.
using System.Collections.Generic;

namespace UiPath.Activities.Contracts.CodeAnalysis
{
    public class UiPathExpression
    {
        private readonly IReadOnlyList<FlatExpressionToken> _tokens;

        public UiPathExpression(IReadOnlyList<FlatExpressionToken> tokens)
        {
            _tokens = tokens;
        }

        public IEnumerable<FlatExpressionToken> GetTokens() => _tokens;
    }
}
