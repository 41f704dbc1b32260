/*
 * Checks whether a C# string expression is exactly one string literal and, if so, returns its
 * text. Cheap checks on the trimmed text run first, and only then is the expression handed to the
 * injected expression service to be split into tokens. A null or blank expression counts as
 * success with null text, so callers must treat a true result with null text as "no value".
 */
using System;
using System.Linq;
using Microsoft.CSharp.Activities;
using UiPath.Shared.Activities.Services.Interfaces;
using UiPath.Studio.Activities.Api.Expressions;
using UiPath.Studio.Activities.Api.ProjectProperties;

namespace UiPath.Shared.Activities.Design.Services
{
    internal class CSharpExpressionParser : ICSharpExpressionParser
    {
        private readonly IExpressionService _expressionService;

        public CSharpExpressionParser(IExpressionService expressionService)
        {
            // The service is required because literal detection depends on its tokenizer; a null
            // one fails at construction instead of on first use.
            _expressionService = expressionService ?? throw new ArgumentNullException(nameof(expressionService));
        }
        
        public bool TryGetStringLiteral(CSharpValue<string> value, out string text)
        {
            text = null;
            string expressionText = value?.ExpressionText?.Trim();
            if (string.IsNullOrEmpty(expressionText))
            {
                return true;
            }

            // A lone quote would pass the first/last character check below, since both indexes
            // point at the same character, so it is rejected here.
            if (expressionText == "\"")
            {
                return false;
            }

            if (expressionText[0] != '"' || expressionText[^1] != '"')
            {
                return false;
            }

            // Surrounding quotes are not enough: for example "a" + "b" starts and ends with a
            // quote but tokenizes into more than one token, so it fails the single-literal test
            // below.
            var tokens = _expressionService.GetIdentifierAndLiteralList(expressionText,
                ExpressionLanguage.CSharp.ToString())?.ToArray();
            if (tokens is not {Length: 1} || tokens[0].TokenType != "LiteralUsage")
            {
                return false;
            }

            text = tokens[0].StringRepresentation;
            return true;
        }
    }
}
