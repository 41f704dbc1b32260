/*
 * Maps selector attribute names to the expressions that fill them, using String.Format expressions
 * in the Full and Fuzzy selector arguments of a target and its anchors. The selector service
 * parses each matched format string into a selector model. Each attribute value holding a {n}
 * placeholder is then paired with the nth comma-separated Format argument. Every argument writes
 * into one dictionary, so a repeated attribute name keeps the last value found.
 */
using System.Activities;
using System.Activities.Expressions;
using System.Text.RegularExpressions;

using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze
{
    internal class SelectorVariableExtractor : ISelectorVariableExtractor
    {
        private readonly ISelectorService _selectorService;
        private readonly Regex            _pattern;

        public SelectorVariableExtractor(ISelectorService selectorService)
        {
            _selectorService = selectorService;
            // Group 1 lazily captures the format string up to the first quote-comma, and group 2
            // captures the rest up to the last closing parenthesis; e.g. String.Format("a{0}", x,
            // y) yields a{0} and "x, y".
            _pattern = new Regex(
                @"[sS]tring\.Format\(""(.*?)"",\s*(.*)\)",
                RegexOptions.Compiled
            );
        }

        public IReadOnlyDictionary<string, string> ExtractVariables(IArgumentTarget targetAnchorable)
        {
            var result = new Dictionary<string, string>();

            foreach (var target in targetAnchorable.GetTargetAndAnchors())
            {
                // Only enabled search steps contribute, and a target with both steps enabled adds
                // variables from both selectors.
                if (target.IsEnabled(TargetSearchSteps.Full))
                {
                    CollectVariablesFromArgument(target.FullSelectorArgument, result);
                }

                if (target.IsEnabled(TargetSearchSteps.Fuzzy))
                {
                    CollectVariablesFromArgument(target.FuzzySelectorArgument, result);
                }
            }

            return result;
        }

        private void CollectVariablesFromArgument(InArgument<string> argument, Dictionary<string, string> result)
        {
            // Arguments that aren't text expressions, such as literal values, have no expression
            // text to parse and are skipped.
            if (argument.Expression is not ITextExpression expression)
            {
                return;
            }

            var match = _pattern.Match(expression.ExpressionText);

            if (!match.Success)
            {
                return;
            }

            var selector = match.Groups[1].Value;

            // If the format string doesn't parse as a selector, this argument adds nothing.
            if (!_selectorService.TryCreate(selector, out var model))
            {
                return;
            }

            // values provided to a Format call: "var1, var2"
            var args = match.Groups[2]
                .Value
                .Split(',')
                .Select(arg => arg.Trim())
                .ToList();

            // com.app{1}:rpa{0}:name!="{2}"
            foreach (var tag in model!.Tags)
            {
                foreach (var attr in tag.Attributes)
                {
                    // Check if the attribute value is a placeholder like "{1}", "{0}", etc.
                    var placeholderMatch = Regex.Match(attr.Value, @"\{(\d+)\}");
                    // Only the first {n} in a value counts, and indices outside the argument list
                    // are ignored; e.g. value "{1}" with arguments x, y maps the attribute to y.
                    if (placeholderMatch.Success && int.TryParse(placeholderMatch.Groups[1].Value, out var attrArgIndex))
                    {
                        // Ensure the index is within the range of `args`
                        if (attrArgIndex >= 0 && attrArgIndex < args.Count)
                        {
                            var attrName = attr.Name;
                            var attrArg  = args[attrArgIndex];

                            // Store the attribute name with the corresponding argument
                            result[attrName] = attrArg;
                        }
                    }
                }
            }
        }
    }
}
