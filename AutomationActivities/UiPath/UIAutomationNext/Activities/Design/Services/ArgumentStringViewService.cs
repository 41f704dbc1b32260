using System;
using System.Activities;
using System.Activities.Expressions;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.CSharp.Activities;
using UiPath.Shared.Activities;
using UiPath.Shared.Activities.Services;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal class ArgumentStringViewService : IArgumentStringViewService
    {
        public const string StartDelimiter = "{{";
        public const string EndDelimiter = "}}";
        private const string TextExpressionStart = "String.Format(\"";
        private const string TextExpressionTextToVarsSeparator = "\"";
        private const string TextExpressionVarsSeparator = ", ";
        private const string TextExpressionEnd = ")";
        private const string WildcardValue = "*";

        private readonly CodeDomProvider _codeProvider;
        private readonly ISelectorService _selectorService;

        public ArgumentStringViewService(ISelectorService selectorService)
        {
            _selectorService = selectorService;
            _codeProvider = CodeDomProviderFactory.GetCodeDomProvider();
        }

        #region Parsing

        /// <summary>
        /// Convert a string view to an argument with ValueArgumentFactory.
        /// If the string contains only one variable and some delimiters, it is finally reduced to a ArgumentFactory containing one variable.
        /// </summary>
        /// <param name="input">String view to convert</param>
        /// <param name="isXmlSyntax">True if input is expressed in plain string or Xml syntax, False if syntax is in JSON (used by Recorder)</param>
        /// <param name="resetUniqueVariableNames">Passed by editors that have just made new variables; the names are always read afresh from the input</param>
        /// <returns>An 'InArgument string' object which contains a C# or VB values, else NULL</returns>
        public InArgument<string>? StringViewToArgument(string? input, bool isXmlSyntax = true, bool resetUniqueVariableNames = false)
        {
            if (string.IsNullOrWhiteSpace(input))
                return null;

            string? selectorInputToXml = input;
            string[] variables = ParseVariables(selectorInputToXml).Distinct().ToArray();
            string? firstVar = variables.FirstOrDefault();
            // An input that is only a single "{{name}}" becomes a bare variable reference rather
            // than a String.Format expression.
            if (variables.Length == 1 &&
                !string.IsNullOrWhiteSpace(firstVar) &&
                GetNameWithDelimiters(firstVar) == input!.Trim())
                return ArgumentFactoryHelper.CreateValueArgument<string>(firstVar);

            // Convert to XML
            if (isXmlSyntax && !_selectorService.TryToXml(input, SelectorToXmlOptions.KeepDollar | SelectorToXmlOptions.RPA, out selectorInputToXml))
                return null;

            // No variable
            if (variables.Length == 0)
                return ArgumentFactoryHelper.CreateLiteralArgument(selectorInputToXml);

            var stringBuilder = new StringBuilder(selectorInputToXml);
            // Every literal brace is doubled, so "{{x}}" becomes "{{{{x}}}}"; that is why the
            // placeholders below are looked up in their escaped form.
            StringFormatEscape(stringBuilder);

            var sbVars = new StringBuilder();
            for (var i = 0; i < variables.Length; i++)
            {
                var varName = variables[i];
                sbVars.Append(TextExpressionVarsSeparator + varName);

                var varNameWithPlaceholder = GetNameWithDelimiters(varName);
                // Escape placeholders with: {{ and }}
                varNameWithPlaceholder = StringFormatEscape(varNameWithPlaceholder);

                // The escaped placeholder for variable i becomes "{i}", so "a{{x}}b" becomes
                // String.Format("a{0}b", x).
                var outputVarReplace = string.Format("{{{0}}}", i);
                stringBuilder = stringBuilder.Replace(varNameWithPlaceholder, outputVarReplace);
            }

            var finalText = stringBuilder.ToString();
            // In C#, backslashes must be doubled to stay valid in the string literal;
            // UnescapeSlashIfRequired undoes this.
            finalText = EscapeSlashIfRequired(finalText);

            var finalExpression = $"{TextExpressionStart}{finalText}{TextExpressionTextToVarsSeparator}{sbVars}{TextExpressionEnd}";
            return ArgumentFactoryHelper.CreateValueArgument<string>(finalExpression);
        }

        /// <summary>
        /// Convert an input to a resolved input (variables are replaced with their values)
        /// </summary>
        /// <param name="input">String input</param>
        /// <param name="variablesProvider">Variables provider</param>
        /// <returns>A string with placeholders replaced with variables' values</returns>
        public string? StringViewToStringViewResolved(string? input, IVariablesProvider variablesProvider)
        {
            return StringViewToStringViewResolved(input, variablesProvider, out _);
        }
        
        /// <summary>
        /// Convert an input to a resolved input (variables are replaced with their values)
        /// </summary>
        /// <param name="input">String input</param>
        /// <param name="variablesProvider">Variables provider</param>
        /// <param name="undefinedVariables">Undefined variables used in input</param>
        /// <returns>A string with placeholders replaced with variables' values</returns>
        public string? StringViewToStringViewResolved(string? input, IVariablesProvider variablesProvider, out IEnumerable<string> undefinedVariables)
        {
            undefinedVariables = Enumerable.Empty<string>();
            
            if (string.IsNullOrWhiteSpace(input))
                return input;

            List<string>? undefined = null;
            var variables = ParseVariables(input).Distinct();
            var target = new StringBuilder(input);
            foreach (var varName in variables)
            {
                if (TryGetVariableValueAsString(varName, variablesProvider, out var value))
                {
                    // Every occurrence of the placeholder is replaced; undefined variables are
                    // left as "{{name}}" in the text.
                    target.Replace(GetNameWithDelimiters(varName), value);
                }
                else
                {
                    (undefined ??= new List<string>()).Add(varName);
                }
            }

            undefinedVariables = undefined ?? Enumerable.Empty<string>();
            return target.ToString();
        }

        #endregion

        #region Composing

        /// <summary>
        /// Convert an argument with formatting to a string
        /// </summary>
        /// <param name="arg">String argument</param>
        public string? ArgumentToStringView(InArgument<string>? arg)
        {
            return ArgumentToStringExpanded(arg, GetNameWithDelimiters);
        }

        /// <summary>
        /// Get a list with all the variables present in the argument
        /// </summary>
        /// <param name="arg">Argument</param>
        /// <returns>List of variables</returns>
        public IEnumerable<string> GetUsedVariables(InArgument<string> arg)
        {
            var variables = new List<string>();
            ArgumentToStringExpanded(arg, variable =>
            {
                variables.Add(variable);
                return GetNameWithDelimiters(variable);
            });

            return variables;
        }

        /// <summary>
        /// Convert an argument with formatting to a string and expand all referenced variables.
        /// </summary>
        /// <param name="arg">String argument</param>
        /// <param name="variableTransform">Function that transforms variable name before converting it to string</param>
        public string? ArgumentToStringExpanded(InArgument<string>? arg, Func<string, string> variableTransform)
        {
            if (arg is null)
                return null;

            // A literal argument is returned as it is, without any variable expansion.
            if (arg.TryGetInArgumentValue(out string value))
                return value;

            if (arg.Expression is not ITextExpression textExpr)
                return null;

            var exprAsString = textExpr.ExpressionText;
            if (!exprAsString.StartsWith(TextExpressionStart) || !exprAsString.EndsWith(TextExpressionEnd))
            {
                // An expression that is not String.Format is accepted only if it is a single
                // identifier, meaning a bare variable.
                if (!_codeProvider.IsValidIdentifier(exprAsString))
                    return null;

                return variableTransform(exprAsString);
            }

            var textAndVars = exprAsString.Substring(TextExpressionStart.Length);
            textAndVars = textAndVars.Substring(0, textAndVars.Length - TextExpressionEnd.Length);
            // The last quote separates the format text from the variable list, so quotes inside
            // the text do not break the parsing.
            var textVarSeparatorIndex = textAndVars.LastIndexOf(TextExpressionTextToVarsSeparator, StringComparison.Ordinal);
            if (textVarSeparatorIndex == -1)
                return null;

            var text = textAndVars.Substring(0, textVarSeparatorIndex);
            var varsAsStr = textAndVars.Substring(textVarSeparatorIndex + TextExpressionTextToVarsSeparator.Length);
            if (!varsAsStr.StartsWith(TextExpressionVarsSeparator))
                return null;

            varsAsStr = varsAsStr.Substring(TextExpressionVarsSeparator.Length);
            // Variable names are split on ", ", so the list must hold plain identifiers only.
            var vars = varsAsStr.Split(new[] { TextExpressionVarsSeparator }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < vars.Length; i++)
                vars[i] = variableTransform(vars[i]);

            try
            {
                text = UnescapeSlashIfRequired(arg, text);
                // string.Format also collapses the doubled braces back to single braces; a
                // mismatch between the format and the variables gives null.
                text = string.Format(text, vars);
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                return null;
            }

            return text;
        }

        public string? ArgumentToStringViewResolved(InArgument<string>? arg, IVariablesProvider variablesProvider, MissingVariableOptions? options = null)
        {
            return ArgumentToStringViewResolved(arg, variablesProvider, out _, options);
        }

        /// <summary>
        /// Convert an argument to a resolved string (variables are replaced with their value).
        /// </summary>
        /// <param name="arg">String argument</param>
        /// <param name="variablesProvider">Variables provider</param>
        /// <param name="undefinedVariables">List of variables that are not defined</param>
        /// <param name="options">Options for missing variable</param>
        /// <returns>Resolved string.</returns>
        public string? ArgumentToStringViewResolved(InArgument<string>? arg, IVariablesProvider variablesProvider, out IEnumerable<string> undefinedVariables, MissingVariableOptions? options = null)
        {
            List<string>? undefined = null;

            var wildcardValue = options?.WildcardValue ?? WildcardValue;
            var wildcardForMissingVariables = options?.UseWildcard ?? false;

            var result = ArgumentToStringExpanded(arg, varName =>
            {
                if (TryGetVariableValueAsString(varName, variablesProvider, out var varValue) &&
                    (IsValidXmlString(varValue) || _selectorService.TryCreate(varValue, out _))) // selector support
                    return varValue;
                
                (undefined ??= new List<string>()).Add(varName);

                return wildcardForMissingVariables ? wildcardValue : GetNameWithDelimiters(varName);
            });

            undefinedVariables = undefined ?? Enumerable.Empty<string>();
            return result;
        }

        /// <summary>
        /// Convert an argument to a resolved string with the values that the resolver holds;
        /// variables it does not hold stay as they are, or become the wildcard.
        /// </summary>
        public string? ArgumentToStringViewResolved(InArgument<string>? arg, IVariablesResolver variablesResolver, MissingVariableOptions? options = null)
        {
            var wildcardValue = options?.WildcardValue ?? WildcardValue;

            return ArgumentToStringExpanded(arg, varName =>
            {
                if (!string.IsNullOrWhiteSpace(varName) && variablesResolver != null &&
                    variablesResolver.TryGetValue(varName, out var value) && value?.ToString() is { } varValue &&
                    (IsValidXmlString(varValue) || _selectorService.TryCreate(varValue, out _)))
                    return varValue;

                return options?.UseWildcard == true ? wildcardValue : GetNameWithDelimiters(varName);
            });
        }

        #endregion

        public IEnumerable<string> ParseVariables(string? text)
        {
            var sIndex = 0;
            while (true)
            {
                // The text must not be null; scanning continues after each "{{" start, and names
                // that are not valid identifiers are skipped.
                sIndex = text.IndexOf(StartDelimiter, sIndex, StringComparison.Ordinal);
                if (sIndex < 0)
                    yield break;

                sIndex += StartDelimiter.Length;
                var endIndex = text.IndexOf(EndDelimiter, sIndex, StringComparison.Ordinal);
                if (endIndex < 0)
                    yield break;

                var potentialVar = text.Substring(sIndex, endIndex - sIndex);
                if (_codeProvider.IsValidIdentifier(potentialVar))
                    yield return potentialVar;
            }
        }

        //
        // Helpers
        //
        public static string GetNameWithDelimiters(string varName)
        {
            return $"{StartDelimiter}{varName}{EndDelimiter}";
        }

        private static bool IsValidXmlString(string? value)
        {
            var xmlDoc = new XmlDocument();
            try
            {
                // The value is placed inside a single-quoted attribute, so a quote, '<' or '&'
                // makes it invalid.
                xmlDoc.LoadXml($"<root a='{value}'/>");
            }
            catch
            {
                return false;
            }

            return true;
        }

        private static bool TryGetVariableValueAsString(string? varName, IVariablesProvider? variablesProvider, out string varValue)
        {
            varValue = string.Empty;

            if (string.IsNullOrWhiteSpace(varName))
                return false;
            
            if (variablesProvider is null || 
                !variablesProvider.TryGetDefaultVariableValueAsObject(varName, out var varAsObject) ||
                varAsObject is null)
                return false;

            // A value that is present but null counts as undefined, which is different from an
            // empty string.
            varValue = varAsObject.ToString()!;
            return true;
        }

        private static void StringFormatEscape(StringBuilder? sbInput)
        {
            sbInput!
                .Replace("{", StartDelimiter)
                .Replace("}", EndDelimiter);
        }

        private static string StringFormatEscape(string? input)
        {
            return input!
                .Replace("{", StartDelimiter)
                .Replace("}", EndDelimiter);
        }

        private static string? EscapeSlashIfRequired(string? value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return value;

            if (ArgumentFactoryHelper.ProjectLanguage != Language.CSharp || !value!.Contains(@"\"))
                return value;

            value = value.Replace(@"\", @"\\");
            return value;
        }

        private static string? UnescapeSlashIfRequired(InArgument<string> arg, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return value;

            // The C# project language is checked when escaping, but here the expression type is
            // checked, so VB expressions are never unescaped.
            if (!value!.Contains(@"\") || arg.Expression is not CSharpValue<string>)
                return value;

            value = value.Replace(@"\\", @"\");
            return value;
        }
    }
}
