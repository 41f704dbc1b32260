using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Activities.Services;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Expressions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Splits an expression of the project's language into Studio's tokens; without Studio's
/// expression service, or for text it cannot parse, the whole text is one token.
/// </summary>
internal class ExpressionTokenizerService : IExpressionTokenizerService
{
    private IExpressionService _expressionService;

    public void Initialize(object api)
    {
        // Without this feature the service stays null, and every expression becomes a single
        // literal token.
        if (api is IWorkflowDesignApi designApi && designApi.HasFeature("ExpressionServiceV1"))
        {
            _expressionService = designApi.ExpressionService;
        }
    }

    /// <summary>
    /// Any project language other than C# is tokenized as Visual Basic.
    /// </summary>
    private static string LanguageName => ArgumentFactoryHelper.ProjectLanguage == Language.CSharp ? "CSharp" : "VisualBasic";

    public IEnumerable<TokenModel> Tokenize(string expression)
    {
        // Null or empty text gives no tokens rather than one empty token.
        if (string.IsNullOrEmpty(expression))
        {
            return Enumerable.Empty<TokenModel>();
        }

        try
        {
            var tokens = _expressionService?.GetIdentifierAndLiteralList(expression, LanguageName)?.ToList();
            // An empty or null token list falls back to the single literal token.
            if (tokens?.Count > 0)
            {
                return tokens.Select(t => new TokenModel(t.StringRepresentation, t.TokenType)).ToList();
            }
        }
        catch (System.Exception e)
        {
            // Parse errors are traced and swallowed, and the text becomes one literal token.
            e.Trace();
        }

        return new[] { new TokenModel(expression, TokenType.LiteralUsage) };
    }
}
